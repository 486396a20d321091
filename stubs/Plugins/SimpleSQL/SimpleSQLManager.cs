// Stand-in for SimpleSQL's SimpleSQLManager: a real SQLite database (sqlite-net-pcl) on the working copy of
// databaseFile, which is written from the TextAsset's bytes when absent, in the folder where the game keeps its
// database (ORMAccessMst.Awake: Application.persistentDataPath with "files" turned into "DB", file "<name>.bytes").
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace SimpleSQL
{
	public class SimpleSQLManager : MonoBehaviour
	{
		/// The database that ships with the game; its working copy is what the queries read and write.
		public TextAsset databaseFile;

		static bool batteries;
		SQLite.SQLiteConnection connection;

		/// Where the working copy lives: the folder that ORMAccessMst copies a newer database into.
		public string DatabasePath
		{
			get { return Application.persistentDataPath.Replace("files", "DB") + "/" + databaseFile.name + ".bytes"; }
		}

		SQLite.SQLiteConnection Connection
		{
			get
			{
				if (connection != null) return connection;
				if (databaseFile == null) throw new InvalidOperationException("SimpleSQLManager '" + name + "' has no databaseFile");
				if (!batteries)
				{
					SQLitePCL.Batteries_V2.Init();
					batteries = true;
				}
				string path = DatabasePath;
				if (!File.Exists(path))
				{
					Directory.CreateDirectory(Path.GetDirectoryName(path));
					File.WriteAllBytes(path, databaseFile.bytes);
				}
				connection = new SQLite.SQLiteConnection(path);
				return connection;
			}
		}

		public List<T> Query<T>(string query, params object[] args) where T : new()
		{
			return Connection.Query<T>(query, args);
		}

		/// The first row of the query, or default(T) with recordExists false when there is none.
		public T QueryFirstRecord<T>(out bool recordExists, string query, params object[] args) where T : new()
		{
			List<T> rows = Connection.Query<T>(query, args);
			recordExists = rows.Count > 0;
			return recordExists ? rows[0] : default(T);
		}

		/// Runs a statement; returns the number of rows changed.
		public int Execute(string query, params object[] args)
		{
			return Connection.Execute(query, args);
		}

		/// Starts a transaction; the writes until Commit are kept together.
		public void BeginTransaction()
		{
			Connection.BeginTransaction();
		}

		public void Commit()
		{
			Connection.Commit();
		}

		void OnDestroy()
		{
			if (connection == null) return;
			connection.Close();
			connection = null;
		}
	}

	/// Marks a mapped table's primary key (the game's table classes carry it).
	[AttributeUsage(AttributeTargets.Property)]
	public class PrimaryKeyAttribute : Attribute { }
}

namespace SQLite
{
	/// SQLite's result codes, as SimpleSQL names them (the game's SimpleSQL.SQLiteException carries one).
	public enum Result
	{
		OK = 0, Error = 1, Internal = 2, Perm = 3, Abort = 4, Busy = 5, Locked = 6, NoMem = 7, ReadOnly = 8, Interrupt = 9,
		IOError = 10, Corrupt = 11, NotFound = 12, Full = 13, CannotOpen = 14, LockErr = 15, Empty = 16, SchemaChngd = 17,
		TooBig = 18, Constraint = 19, Mismatch = 20, Misuse = 21, NotImplementedLFS = 22, AccessDenied = 23, Format = 24,
		Range = 25, NonDBFile = 26, Notice = 27, Warning = 28, Row = 100, Done = 101
	}
}
