#pragma warning disable CS1591

#nullable disable

namespace LOGicModel
{
    /// <summary>
    /// Holds one call's value for a membership field, named by Field_Name.
    /// </summary>
    public class Membership
    {
        public string Call { get; set; }
        public string Field_Name { get; set; }
        public string Value { get; set; }
        public string Name { get; set; }
        public string Comment { get; set; }
        public bool Deleted { get; set; }
        public string Field_Type { get; set; }
    }
}
