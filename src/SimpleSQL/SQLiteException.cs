/*
 * An exception that carries the SQLite result code alongside its message. Instances come from the
 * static New factory because the constructor is protected.
 */
using System;
using SQLite3 = SQLite;

namespace SimpleSQL
{
    public class SQLiteException : Exception
    {
        public SQLite3.Result Result { get; private set; }

        protected SQLiteException(SQLite3.Result r,string message) : base(message)
        {
            Result = r;
        }

        public static SQLiteException New(SQLite3.Result r, string message)
        {
            return new SQLiteException(r, message);
        }
    }
}
