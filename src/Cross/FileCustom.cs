/*
 * Creates a file for writing after making any missing parent folders, and logs and returns null on
 * any exception. The caller must dispose the returned stream.
 */
using System.IO;
using UnityEngine;

namespace Cross
{
	/// <summary>
	/// ファイル操作
	/// </summary>
	public static class FileCustom
	{
		/// <summary>
		/// ファイルを作成する（フォルダがなければ作る）
		/// </summary>
		/// <param name="path">ファイルのパス</param>
		/// <returns>作成したファイルのストリーム（失敗したらnull）</returns>
		public static FileStream Create(string path)
		{
			if (string.IsNullOrEmpty(path))
			{
				return null;
			}

			try
			{
				var directory = Path.GetDirectoryName(path);
				// A bare file name has no directory part, so no folder is created.
				if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
				{
					Directory.CreateDirectory(directory);
				}

				return File.Create(path);
			}
			catch (System.Exception e)
			{
				Debug.Log("FileCustom.Create : " + path + " : " + e.Message);
				return null;
			}
		}
	}
}
