// Stand-in for Unity 4's WWW and WWWForm. There is no network here: a file:// address reads the file (text, bytes;
// its texture is a blank Texture2D), any other address ends at once with `error` set, as a device without a
// connection would. A coroutine that yields a WWW resumes the next frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		internal List<KeyValuePair<string, string>> m_listFields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			m_listFields.Add(new KeyValuePair<string, string>(fieldName, value));
		}
	}

	public sealed class WWW
	{
		private string m_strUrl;
		private byte[] m_arBytes;
		private string m_strError;
		private Texture2D m_texture;

		public WWW(string url)
		{
			m_strUrl = url;
			load();
		}

		public WWW(string url, WWWForm form)
		{
			m_strUrl = url;
			load();
		}

		private void load()
		{
			Uri uri;
			if (!Uri.TryCreate(m_strUrl, UriKind.Absolute, out uri))
			{
				m_strError = "Malformed URL";
				return;
			}
			if (uri.IsFile)
			{
				try
				{
					m_arBytes = File.ReadAllBytes(uri.LocalPath);
				}
				catch (Exception)
				{
					m_strError = "Couldn't open file " + uri.LocalPath;
				}
				return;
			}
			m_strError = "Could not resolve host: " + uri.Host;
		}

		public bool isDone
		{
			get { return true; }
		}

		public string error
		{
			get { return m_strError; }
		}

		public Texture2D texture
		{
			get
			{
				if ((object)m_texture == null)
				{
					m_texture = (Texture2D)Engine.createBlank(typeof(Texture2D));
					m_texture.name = "";
				}
				return m_texture;
			}
		}
	}
}
