/*
 * Builds an Entity Framework connection string that names the model metadata resources, the
 * VfpEntityFrameworkProvider2 provider and the given path as data source.
 */
using System.Data.SqlClient;

namespace LOGicModel
{
    public static class GetConnectionString
    {
        public static string DataSource(string? path) => $"metadata=res://*/LOGicModel.csdl|res://*/LOGicModel.ssdl|res://*/LOGicModel.msl;provider=VfpEntityFrameworkProvider2;provider connection string=\"data source={path}\"";
    }
}
