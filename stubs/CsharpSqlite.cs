// Stand-in for Community.CsharpSqlite's Sqlite3 (the managed C# port of SQLite), with only the
// members this project calls. It hands the work on to real SQLite through SQLitePCLRaw.
using SQLitePCL;

namespace Community.CsharpSqlite {
    public static class Sqlite3 {
        public const int SQLITE_OK = 0;
        public const int SQLITE_OPEN_READWRITE = 0x00000002;
        public const int SQLITE_OPEN_CREATE = 0x00000004;
        public const int SQLITE_OPEN_NOMUTEX = 0x00008000;

        public delegate int dxCallback(object pCallbackArg, long argc, object azVals, object azCols);

        public class sqlite3 {
            internal SQLitePCL.sqlite3 handle;
        }

        static Sqlite3() {
            Batteries_V2.Init();
        }

        public static int sqlite3_open_v2(string filename, ref sqlite3 db, int flags, string vfs) {
            return raw.sqlite3_open_v2(filename, out db.handle, flags, vfs);
        }

        public static int sqlite3_close(sqlite3 db) {
            return raw.sqlite3_close(db.handle);
        }

        // Walks the statements in managed code, so that an exception thrown by the callback
        // comes back out of this call, as it does in the managed port.
        public static int sqlite3_exec(sqlite3 db, string sql, dxCallback callback, object arg, ref string errMsg) {
            errMsg = null;
            int rc = raw.SQLITE_OK;
            while (rc == raw.SQLITE_OK && !string.IsNullOrWhiteSpace(sql)) {
                rc = raw.sqlite3_prepare_v2(db.handle, sql, out sqlite3_stmt stmt, out sql);
                if (rc != raw.SQLITE_OK)
                    break;
                try {
                    while ((rc = raw.sqlite3_step(stmt)) == raw.SQLITE_ROW) {
                        int count = raw.sqlite3_column_count(stmt);
                        string[] vals = new string[count];
                        string[] cols = new string[count];
                        for (int i = 0; i < count; i++) {
                            cols[i] = raw.sqlite3_column_name(stmt, i).utf8_to_string();
                            if (raw.sqlite3_column_type(stmt, i) != raw.SQLITE_NULL)
                                vals[i] = raw.sqlite3_column_text(stmt, i).utf8_to_string();
                        }
                        if (callback(arg, count, vals, cols) != 0)
                            return raw.SQLITE_ABORT;
                    }
                } finally {
                    raw.sqlite3_finalize(stmt);
                }
                if (rc == raw.SQLITE_DONE)
                    rc = raw.SQLITE_OK;
            }
            if (rc != raw.SQLITE_OK)
                errMsg = raw.sqlite3_errmsg(db.handle).utf8_to_string();
            return rc;
        }
    }
}
