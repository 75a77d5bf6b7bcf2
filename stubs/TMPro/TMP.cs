// Stands in for TextMesh Pro: TMP_Text, TextMeshProUGUI and TextMeshPro (they hold their text; nothing is drawn).
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public class TMP_Text : MaskableGraphic
	{
		internal string m_Text = "";
		public float fontSize = 36f;
		public bool havePropertiesChanged;
		public bool hasChanged { get { return havePropertiesChanged; } set { havePropertiesChanged = value; } }
		public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; havePropertiesChanged = true; } }
		public float preferredWidth { get { return m_Text.Length * fontSize * 0.5f; } }
		public void SetText(string text) { this.text = text; }
		public void SetText(string format, float arg0) { text = Format(format, arg0, 0f, 0f); }
		public void ForceMeshUpdate() { }

		// {n} writes the number rounded to a whole, {n:d} with d digits after the point (TMP's meaning).
		static string Format(string format, float a0, float a1, float a2)
		{
			StringBuilder sb = new StringBuilder();
			float[] args = { a0, a1, a2 };
			for (int i = 0; i < format.Length; i++)
			{
				int close = format[i] == '{' ? format.IndexOf('}', i) : -1;
				if (close < 0) { sb.Append(format[i]); continue; }
				string[] spec = format.Substring(i + 1, close - i - 1).Split(':');
				if (!int.TryParse(spec[0], out int n) || n < 0 || n > 2) { sb.Append(format[i]); continue; }
				int digits = spec.Length > 1 && int.TryParse(spec[1], out int d) ? d : 0;
				sb.Append(args[n].ToString("F" + digits, CultureInfo.InvariantCulture));
				i = close;
			}
			return sb.ToString();
		}
	}

	public class TextMeshProUGUI : TMP_Text { }

	public class TextMeshPro : TMP_Text { }
}
