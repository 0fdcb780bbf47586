/*
 * Exposes Actualmode as a ModeComparable. Setting one stores its uppercased text, or null.
 */
namespace LOGicModel
{
    #nullable enable

    using LOGicModel.HamObjects;

    public partial class Mode
    {
        public ModeComparable ModeComparable
        {
            get
            {
                return new ModeComparable(Actualmode);
            }
            set
            {
                Actualmode = value;
            }
        }
    }
}
