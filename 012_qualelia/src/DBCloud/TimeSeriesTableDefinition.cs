/*
 * Extends a table definition with the names of its id, time and local-time columns and a timebase,
 * and also requires these to match for schema compatibility.
 */
using System;

namespace qualelia.DBCloud
{
    [Serializable]
    public class TimeSeriesTableDefinition : TableDefinition
    {
        public String IdColumnName;
        public TimeSpan Timebase;
        public String TimeColumnName;
        public String LocalTimeColumnName;

        public TimeSeriesTableDefinition(String name): base(name)
        {
        }

        public override int FindLocalTimeColumnIndex()
        {
            return LocalTimeColumnName == null ? -1 : Columns.FindIndex(c => c.Name == LocalTimeColumnName);
        }

        public override bool BufferSchemaCompatibleWith(TableDefinition otherTableDef, DB db)
        {
            // Names count as equal when identical or when the database normalizes them to the same
            // text.
            bool eq(string former, string latter)
            {
                return former == latter || db.NormalizeColumnName(former) == db.NormalizeColumnName(latter);
            }

            if (base.BufferSchemaCompatibleWith(otherTableDef, db))
            {
                if (otherTableDef is TimeSeriesTableDefinition o)
                {
                    bool ok = eq(o.IdColumnName, IdColumnName);

                    ok &= eq(o.TimeColumnName, TimeColumnName);
                    ok &= eq(o.LocalTimeColumnName, LocalTimeColumnName);

                    // The timebase has to match only for SAP HANA, and other database types ignore
                    // it.
                    if (db.DBType == Server.Archiver.DBType.SapHana)
                        ok &= o.Timebase == Timebase;

                    return ok;
                }
            }

            // A failed base check, or another definition of a different type, is never compatible.
            return false;
        }
    }
}
