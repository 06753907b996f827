// Stand-in for the outside e-mail library's Email class (not served by any registry): a small
// working replacement that loads, re-labels and saves an EML file, handing the MIME work to
// MimeKit. Charset is the charset of the message's text parts; setting it re-encodes them.
using System;
using System.Linq;
using System.Text;
using MimeKit;

namespace Chilkat
{
    public class Email : IDisposable
    {
        private MimeMessage m_Message;

        public bool LoadEml(string path)
        {
            try
            {
                m_Message = MimeMessage.Load(path);
                return true;
            }
            catch (Exception)
            {
                m_Message = null;
                return false;
            }
        }

        public string Charset
        {
            get
            {
                if (m_Message == null) return "";
                foreach (TextPart part in m_Message.BodyParts.OfType<TextPart>())
                {
                    if (!string.IsNullOrEmpty(part.ContentType.Charset)) return part.ContentType.Charset;
                }
                return "";
            }
            set
            {
                if (m_Message == null || string.IsNullOrEmpty(value)) return;
                Encoding encoding = Encoding.GetEncoding(value);
                foreach (TextPart part in m_Message.BodyParts.OfType<TextPart>())
                {
                    string text = part.Text;
                    part.SetText(encoding, text);
                }
            }
        }

        public bool SaveEml(string path)
        {
            if (m_Message == null) return false;
            try
            {
                m_Message.WriteTo(path);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void Dispose()
        {
            if (m_Message != null) m_Message.Dispose();
            m_Message = null;
        }
    }
}
