// Stand-in for the Entity Framework 6 part of the Visual FoxPro provider
// VfpEntityFrameworkProvider2: the provider manifest, and the SQL of the queries that the callers
// send (whole-table loads), run on the SQLite file of a VfpConnection.
using System;
using System.Data.Common;
using System.Data.Entity.Core;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.IO;
using System.Linq;
using System.Xml;

namespace VfpEntityFrameworkProvider2
{
    /// <summary>
    /// The EF6 provider services, registered under the invariant name VfpEntityFrameworkProvider2
    /// in the host's config (entityFramework/providers).
    /// </summary>
    public sealed class VfpProviderServices : DbProviderServices
    {
        public static readonly VfpProviderServices Instance = new VfpProviderServices();

        protected override string GetDbProviderManifestToken(DbConnection connection) => "9.0";

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken) => new VfpProviderManifest();

        protected override bool DbDatabaseExists(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
            => File.Exists(connection.DataSource);

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
            => new VfpCommandDefinition(ToSql(commandTree));

        /// <summary>
        /// SELECT column AS name, ... FROM table, the form of a whole-table load.
        /// </summary>
        static string ToSql(DbCommandTree commandTree)
        {
            if (commandTree is DbQueryCommandTree query && query.Query is DbProjectExpression project &&
                project.Input.Expression is DbScanExpression scan && project.Projection is DbNewInstanceExpression row)
            {
                var names = ((RowType)row.ResultType.EdmType).Properties;
                var columns = row.Arguments.Select((argument, i) =>
                    argument is DbPropertyExpression column && column.Instance is DbVariableReferenceExpression
                        ? Quote(project.Input.VariableName) + "." + Quote(column.Property.Name) + " AS " + Quote(names[i].Name)
                        : throw new NotSupportedException("The VfpEntityFrameworkProvider2 stand-in selects only columns."));
                var table = (EntitySet)scan.Target;
                return "SELECT " + string.Join(", ", columns) + " FROM " + Quote(table.Table ?? table.Name) + " AS " + Quote(project.Input.VariableName);
            }
            throw new NotSupportedException("The VfpEntityFrameworkProvider2 stand-in runs whole-table loads only.");
        }

        static string Quote(string name) => "\"" + name.Replace("\"", "\"\"") + "\"";

        sealed class VfpCommandDefinition : DbCommandDefinition
        {
            readonly string sql;

            public VfpCommandDefinition(string sql)
            {
                this.sql = sql;
            }

            public override DbCommand CreateCommand() => new VfpCommand { CommandText = sql };
        }
    }

    /// <summary>
    /// The store types of ProviderManifest.xml and their EDM counterparts.
    /// </summary>
    sealed class VfpProviderManifest : DbXmlEnabledProviderManifest
    {
        public VfpProviderManifest()
            : base(XmlReader.Create(typeof(VfpProviderManifest).Assembly.GetManifestResourceStream("VfpEntityFrameworkProvider2.ProviderManifest.xml")))
        {
        }

        public override TypeUsage GetEdmType(TypeUsage storeType)
        {
            PrimitiveType edmType = PrimitiveType.GetEdmPrimitiveType(((PrimitiveType)storeType.EdmType).PrimitiveTypeKind);
            switch (edmType.PrimitiveTypeKind)
            {
                case PrimitiveTypeKind.String: return TypeUsage.CreateStringTypeUsage(edmType, false, false);
                case PrimitiveTypeKind.Decimal: return TypeUsage.CreateDecimalTypeUsage(edmType);
                case PrimitiveTypeKind.DateTime: return TypeUsage.CreateDateTimeTypeUsage(edmType, null);
                default: return TypeUsage.CreateDefaultTypeUsage(edmType);
            }
        }

        public override TypeUsage GetStoreType(TypeUsage edmType)
        {
            PrimitiveTypeKind kind = ((PrimitiveType)edmType.EdmType).PrimitiveTypeKind;
            return TypeUsage.CreateDefaultTypeUsage(GetStoreTypes().First(t => t.PrimitiveTypeKind == kind));
        }

        protected override XmlReader GetDbInformation(string informationType)
            => throw new ProviderIncompatibleException("The VfpEntityFrameworkProvider2 stand-in has no " + informationType + ".");
    }
}
