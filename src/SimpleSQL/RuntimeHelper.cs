/*
 * Extracts resources embedded in assemblies. CreateFileFromEmbeddedResource copies one to a file
 * on disk and returns success as a bool, while LoadAssemblyFromEmbeddedResource loads one as an
 * assembly in memory. Each turns the resource stream into a byte array through its own reader:
 * ReadToEnd uses a doubling buffer and StreamToBytes uses a MemoryStream. Write and load failures
 * are logged with Debug.LogError rather than thrown.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace SimpleSQL
{
	public static class RuntimeHelper
	{
        /// <summary>
		/// Create a file from an embedded resource
		/// </summary>
		/// <param name="resourcePath">Resource path.</param>
		public static bool CreateFileFromEmbeddedResource (string resourcePath, string filePath) {
			// Searches the assembly that contains this code; the using block disposes the stream
			// on every return path.
			using (Stream stream = Assembly.GetExecutingAssembly ().GetManifestResourceStream (resourcePath)) {
                if (stream != null)
                {
                    try
                    {
                        // Writes the whole resource in one call, replacing any existing file at
                        // filePath; a failure is logged and reported as false.
                        File.WriteAllBytes(filePath, ReadToEnd(stream));
                        stream.Close();
                    }
                    catch (Exception ex)
                    {
                        if (stream != null)
                            stream.Close();
                        Debug.LogError("Could not write resource to path: " + filePath + " " + ex.Message);
                        return false;
                    }
                        
                }
                else
                {
                    Debug.LogError("Missing Dll resource: " + resourcePath);
                    return false;
                }
			}
            return true;
		}

		/// <summary>
		/// Reads to end.
		/// </summary>
		/// <returns>The to end.</returns>
		/// <param name="stream">Stream.</param>
		static  byte[] ReadToEnd (Stream stream) {
			// Reads from the start of the stream, and the finally block moves a seekable stream
			// back to where it was.
			long originalPosition = 0;
			
			if (stream.CanSeek) {
				originalPosition = stream.Position;
				stream.Position = 0;
			}
			
			try {
				byte[] readBuffer = new byte[4096];
				
				int totalBytesRead = 0;
				int bytesRead;
				
				// Each read fills only the unused tail of the buffer, so totalBytesRead is also
				// the next write offset.
				while ((bytesRead = stream.Read (readBuffer, totalBytesRead, readBuffer.Length - totalBytesRead)) > 0) {
					totalBytesRead += bytesRead;
					
					// When the buffer is full, one probe byte tells end-of-stream apart from more
					// data. A 5000-byte stream fills 4096 bytes, the probe byte triggers a copy
					// into an 8192-byte buffer holding 4097, and the next read adds the remaining
					// 903.
					if (totalBytesRead == readBuffer.Length) {
						int nextByte = stream.ReadByte ();
						if (nextByte != -1) {
							byte[] temp = new byte[readBuffer.Length * 2];
							Buffer.BlockCopy (readBuffer, 0, temp, 0, readBuffer.Length);
							Buffer.SetByte (temp, totalBytesRead, (byte)nextByte);
							readBuffer = temp;
							totalBytesRead++;
						}
					}
				}
				
				byte[] buffer = readBuffer;
				// Trims to the exact length; a stream of exactly 4096 bytes returns the buffer
				// itself without a copy.
				if (readBuffer.Length != totalBytesRead) {
					buffer = new byte[totalBytesRead];
					Buffer.BlockCopy (readBuffer, 0, buffer, 0, totalBytesRead);
				}
				return buffer;
			} finally {
				if (stream.CanSeek) {
					stream.Position = originalPosition;
				}
			}
		}

		/// <summary>
		/// Loads a DLL embedded in the calling method's assembly. Any failure, including a missing
		/// resource whose null stream reaches StreamToBytes, is caught and logged.
		/// </summary>
		public static void LoadAssemblyFromEmbeddedResource (string resourcePath) {
			
			try {
				Debug.Log (Assembly.GetCallingAssembly ());
				Debug.Log (Assembly.GetCallingAssembly ().GetManifestResourceStream (resourcePath));
				using (
					Stream stream = Assembly.GetCallingAssembly ().GetManifestResourceStream (resourcePath)) {
					Assembly.Load (StreamToBytes (stream));
				}
			} catch (Exception ex) {
				Debug.LogError ("Error dynamically loading dll: " + resourcePath + " " + ex);
			}
		}

		private static byte[] StreamToBytes (Stream input) {
			// A seekable input pre-sizes the MemoryStream to its full length; otherwise it starts
			// empty and grows.
			int capacity = input.CanSeek ? (int)input.Length : 0;
			
			using (var output = new MemoryStream (capacity)) {
				int readLength;
				var buffer = new byte[4096];
				
				do {
					// The loop ends after a read returns 0, and that final zero-length write adds
					// nothing.
					readLength = input.Read (buffer, 0, buffer.Length);
					output.Write (buffer, 0, readLength);
				} while (readLength != 0);
				
				return output.ToArray ();
			}
		}
	}
}
