/*
 * Unpacks a zip archive held in memory into a target folder by reading the zip's central directory
 * itself and writing each entry as a directory or a file. unZip runs to completion, and another
 * thread can poll the volatile flags and Progress while it runs. Any exception ends the run with
 * isFail set. isEnd is raised last in every case, so a caller should check isFail after isEnd.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

/// <summary>
/// 받은 리소스 zip(메모리)을 폴더에 푸는 작업. 스레드에서 unZip 을 돌리고 isEnd, isFail, Progress 로 본다
/// </summary>
public class ZipThread : IDisposable
{
	private MemoryStream ZipStream;
	private string TargetPath;
	private volatile bool _isEnd;
	private volatile bool _isFail;
	private float _Progress;

	public ZipThread(MemoryStream zipStream, string targetPath)
	{
		ZipStream = zipStream;
		TargetPath = targetPath;
	}

	public bool isEnd
	{
		get { return _isEnd; }
	}

	/// <summary>
	/// 풀다가 실패했는지 (깨진 zip, 저장 공간 부족 등). isEnd 뒤에 본다
	/// </summary>
	public bool isFail
	{
		get { return _isFail; }
	}

	/// <summary>
	/// 0 ~ 1
	/// </summary>
	public float Progress
	{
		get { return _Progress; }
	}

	/// <summary>
	/// zip 의 중앙 디렉터리를 읽어 파일을 하나씩 푼다 (저장, deflate)
	/// </summary>
	public void unZip()
	{
		try
		{
			byte[] data = ZipStream.ToArray();
			int end = FindEndOfCentralDirectory(data);
			if (end < 0)
				throw new InvalidDataException("no end of central directory");

			// The entry count is 10 bytes into the end record, and the central directory's start
			// offset is 16 bytes in.
			int count = BitConverter.ToUInt16(data, end + 10);
			int offset = BitConverter.ToInt32(data, end + 16);
			for (int i = 0; i < count; i++)
			{
				if (BitConverter.ToUInt32(data, offset) != 0x02014b50)
					throw new InvalidDataException("bad central directory entry");
				int method = BitConverter.ToUInt16(data, offset + 10);
				int compressedSize = BitConverter.ToInt32(data, offset + 20);
				int nameLength = BitConverter.ToUInt16(data, offset + 28);
				int extraLength = BitConverter.ToUInt16(data, offset + 30);
				int commentLength = BitConverter.ToUInt16(data, offset + 32);
				int localOffset = BitConverter.ToInt32(data, offset + 42);
				string name = Encoding.UTF8.GetString(data, offset + 46, nameLength);
				// Each central record is 46 fixed bytes plus its name, extra and comment fields; a
				// 31-byte name with no extra or comment moves offset by 77.
				offset += 46 + nameLength + extraLength + commentLength;

				string path = Path.Combine(TargetPath, name);
				if (name.EndsWith("/"))
				{
					Directory.CreateDirectory(path);
				}
				else
				{
					// The local header's own name and extra lengths (at +26 and +28) are read
					// because they can differ from the central record's.
					int dataStart = localOffset + 30 + BitConverter.ToUInt16(data, localOffset + 26) + BitConverter.ToUInt16(data, localOffset + 28);
					string dir = Path.GetDirectoryName(path);
					if (!string.IsNullOrEmpty(dir))
						Directory.CreateDirectory(dir);
					using (FileStream file = File.Create(path))
					{
						// Method 8 is deflate; any other method value is copied out as stored
						// bytes.
						if (method == 8)
						{
							using (DeflateStream deflate = new DeflateStream(new MemoryStream(data, dataStart, compressedSize), CompressionMode.Decompress))
								deflate.CopyTo(file);
						}
						else
						{
							file.Write(data, dataStart, compressedSize);
						}
					}
				}
				// With 4 entries, finishing the third sets 0.75.
				_Progress = (float)(i + 1) / count;
			}
		}
		catch (Exception e)
		{
			UnityEngine.Debug.LogError("ZipThread.unZip : " + e.Message);
			_isFail = true;
		}
		finally
		{
			// Runs after success or failure, so isFail is already set when isEnd turns true.
			_Progress = 1f;
			_isEnd = true;
		}
	}

	private static int FindEndOfCentralDirectory(byte[] data)
	{
		// Scans back from the last position where a 22-byte end record fits; data shorter than 22
		// bytes skips the loop and returns -1.
		for (int i = data.Length - 22; i >= 0; i--)
		{
			if (BitConverter.ToUInt32(data, i) == 0x06054b50)
				return i;
		}
		return -1;
	}

	public void Dispose()
	{
		if (ZipStream != null)
		{
			ZipStream.Dispose();
			ZipStream = null;
		}
	}
}
