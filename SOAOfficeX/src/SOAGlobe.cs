/*
 * Static string helpers: Base64 in the system default code page or in UTF-8, a reversible scramble
 * that shifts alternate bytes of Base64 text, and file-extension extraction. Every method catches
 * any failure and returns a fallback instead of throwing. The encode and decode helpers return
 * their input unchanged, and GetExtension returns an empty string.
 */
using System;

namespace SOAOfficeX
{

    internal class SOAGlobe
    {
        public SOAGlobe()
		{
			
		}

        public static string HiddenFieldEncode(string code)
        {
            string retVal = "";
            try
            {
                byte[] byts = System.Text.Encoding.Default.GetBytes(code);

                retVal = System.Convert.ToBase64String(byts);
                // Base64 output is ASCII, so reading it back with the default encoding gives one
                // byte per character.
                byte[] vb64 = System.Text.Encoding.Default.GetBytes(retVal);

                for (int i = 0; i < vb64.Length; i++)
                {
                    // Even indices are lowered by 2 and odd ones raised by 2. For example, Base64
                    // "QQ==" becomes "OS;?". HiddenFieldDecode applies the opposite shifts at the
                    // same positions.
                    if (i % 2 == 1)
                    {
                        vb64[i] = (byte)(vb64[i] + 2);
                    }
                    else
                    {
                        vb64[i] = (byte)(vb64[i] - 2);
                    }


                }
                retVal = System.Text.Encoding.Default.GetString(vb64);
            }
            catch
            {
                retVal = code;
            }
            return retVal;
        }

        public static string HiddenFieldDecode(string code)
        {
            string retVal = "";
            try
            {
                // The shifts are undone before Base64 decoding. If the result is not valid Base64,
                // the catch returns the input as it was.
                byte[] byts = System.Text.Encoding.Default.GetBytes(code);
                for (int i = 0; i < byts.Length; i++ )
                {
                    if (i % 2 == 1)
                    {
                        byts[i] = (byte)(byts[i] - 2);
                    }
                    else
                    {
                        byts[i] = (byte)(byts[i] + 2);
                    }
        
                }
                string s = System.Text.Encoding.Default.GetString(byts);
                byte[] bytes = System.Convert.FromBase64String(s);

                retVal = System.Text.Encoding.Default.GetString(bytes);
            }
            catch
            {
                retVal = code;
            }
            return retVal;
        }

		public static string Base64Encode(string code)
		{
			string retVal = "";
            try
            {
                // Encoding.Default depends on the machine, so results here can differ between
                // systems. The _UTF8 variants below do not depend on it.
                byte[] byts = System.Text.Encoding.Default.GetBytes(code);
                retVal = System.Convert.ToBase64String(byts);
            }
            catch
            {
                retVal = code;
            }
			return retVal;
		}
        public static string Base64Decode(string code)
        {
            string retVal = "";
            try
            {
                byte[] bytes = System.Convert.FromBase64String(code);
                retVal = System.Text.Encoding.Default.GetString(bytes);
            }
            catch
            {
                retVal = code;
            }
            return retVal;
        }

        public static string Base64Encode_UTF8(string code)
        {
            string retVal = "";
            try
            {
                byte[] byts = System.Text.Encoding.UTF8.GetBytes(code);
                retVal = System.Convert.ToBase64String(byts);
            }
            catch
            {
                retVal = code;
            }
            return retVal;
        }
        public static string Base64Decode_UTF8(string code)
        {
            string retVal = "";
            try
            {
                // A string that is not valid Base64 comes back unchanged. For example, "A1" has an
                // invalid length, so it is returned as "A1".
                byte[] bytes = System.Convert.FromBase64String(code);
                retVal = System.Text.Encoding.UTF8.GetString(bytes);
            }
            catch
            {
                retVal = code;
            }
            return retVal;
        }
        public static string GetExtension(string fileName)
        {
            try
            {
                int i;
                // For example, "report.doc" gives ".doc" with the dot included, and "a.b.c" gives
                // ".c". Without a dot, LastIndexOf returns -1, Substring throws, and the catch
                // returns an empty string. A null name ends the same way.
                i = fileName.LastIndexOf(".");
                string strv4;
                strv4 = fileName.Substring(i, fileName.Length - i);
                return strv4;
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
