// Stand-in for Unity 4's WWW and WWWForm. There is no network here: a file:// address reads the file (its texture is
// a blank Texture2D of the size in the PNG / JPG header), any other address ends at once with nothing, as on a
// device without a connection (a form's fields go nowhere); what is no image gives Unity's 8x8 question-mark texture
// (blank here). A coroutine that yields a WWW resumes the next frame.
using System;
using System.IO;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		public void AddField(string fieldName, string value)
		{
		}
	}

	public sealed class WWW
	{
		private byte[] m_arBytes;

		public WWW(string url)
		{
			load(url);
		}

		public WWW(string url, WWWForm form)
		{
			load(url);
		}

		// the bytes of a file:// address that can be read
		private void load(string strUrl)
		{
			Uri uri;
			if (!Uri.TryCreate(strUrl, UriKind.Absolute, out uri) || !uri.IsFile)
				return;
			try
			{
				m_arBytes = File.ReadAllBytes(uri.LocalPath);
			}
			catch (Exception)
			{
			}
		}

		public bool isDone
		{
			get { return true; }
		}

		public Texture2D texture
		{
			get
			{
				int iWidth = 8;
				int iHeight = 8;
				if (m_arBytes != null)
					imageSize(m_arBytes, ref iWidth, ref iHeight);
				Texture2D tex = new Texture2D(iWidth, iHeight);
				tex.name = "";
				return tex;
			}
		}

		// the size in a PNG (IHDR) or JPG (start of frame) header
		private static void imageSize(byte[] ar, ref int iWidth, ref int iHeight)
		{
			if (ar.Length >= 24 && ar[0] == 0x89 && ar[1] == 'P' && ar[2] == 'N' && ar[3] == 'G')
			{
				iWidth = (ar[16] << 24) | (ar[17] << 16) | (ar[18] << 8) | ar[19];
				iHeight = (ar[20] << 24) | (ar[21] << 16) | (ar[22] << 8) | ar[23];
				return;
			}
			if (ar.Length < 4 || ar[0] != 0xFF || ar[1] != 0xD8)
				return;
			int i = 2;
			while (i + 9 < ar.Length && ar[i] == 0xFF)
			{
				byte bMarker = ar[i + 1];
				int iLength = (ar[i + 2] << 8) | ar[i + 3];
				if (bMarker >= 0xC0 && bMarker <= 0xC2)
				{
					iHeight = (ar[i + 5] << 8) | ar[i + 6];
					iWidth = (ar[i + 7] << 8) | ar[i + 8];
					return;
				}
				i += 2 + iLength;
			}
		}
	}
}
