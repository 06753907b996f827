/*
 * Reads an EML file with MimeKit and copies its subject, addresses, bodies, dates, importance,
 * sensitivity, raw headers and attachments into the one Mail object the instance holds. Every call
 * reuses the same m_objMail, overwriting its fields and clearing its attachment list before
 * filling it again. Any failure, including a missing file, is reported only as a false result.
 */
using System;
using System.IO;
using System.Linq;
using MimeKit;
using TORTEZA.MailExaminerCommon;
using TORTEZA.SysMessagingItems;

namespace TORTEZA.MessagingHelper
{
    /// <summary>
    /// Fills m_objMail from an EML file; the MIME parsing is MimeKit's.
    /// </summary>
    public class MailManipulator
    {
        public Mail m_objMail;

        public MailManipulator()
        {
            m_objMail = new Mail();
        }

        /// <summary>
        /// Maps the headers, bodies and attachments of p_strEMLPath onto m_objMail and files it
        /// under p_strFolder. Attachments are left out when p_objAttachFilter.ExcludeAll is set.
        /// Returns false when the file cannot be read or parsed.
        /// </summary>
        public bool MailHeaderPropertiesMapping(string p_strEMLPath, string p_strFolder, string p_strWorkingDirectory, AttachFilterOptions p_objAttachFilter)
        {
            try
            {
                // A null, empty or missing path returns false without touching m_objMail.
                if (string.IsNullOrEmpty(p_strEMLPath) || !File.Exists(p_strEMLPath)) return false;
                using (MimeMessage message = MimeMessage.Load(p_strEMLPath))
                {
                    Mail mail = m_objMail;
                    mail.m_strEMLFilePath = p_strEMLPath;
                    mail.m_strFolderPath = p_strFolder;
                    mail.Subject = message.Subject ?? "";
                    // Falls back to the Sender header when From has no mailbox. With neither, the
                    // sender fields keep whatever m_objMail already held.
                    MailboxAddress sender = message.From.Mailboxes.FirstOrDefault() ?? message.Sender;
                    if (sender != null)
                    {
                        mail.SenderName = sender.Name;
                        mail.SenderEmailAddress = sender.Address;
                    }
                    mail.To = JoinAddresses(message.To);
                    mail.CC = JoinAddresses(message.Cc);
                    mail.BCC = JoinAddresses(message.Bcc);
                    mail.Body = message.TextBody;
                    mail.HTMLBody = message.HtmlBody;
                    // A Date equal to DateTimeOffset.MinValue becomes DateTime.MinValue rather
                    // than being converted to local time. The received and creation times copy the
                    // sent time.
                    mail.SentOn = message.Date == DateTimeOffset.MinValue ? DateTime.MinValue : message.Date.LocalDateTime;
                    mail.ReceivedDateTime = mail.SentOn;
                    mail.CreationTime = mail.SentOn;
                    // Importance is stored as 0 for low, 2 for high, and 1 for normal or absent.
                    switch (message.Importance)
                    {
                        case MessageImportance.Low: mail.Importance = 0; break;
                        case MessageImportance.High: mail.Importance = 2; break;
                        default: mail.Importance = 1; break;
                    }
                    string sensitivity = message.Headers[HeaderId.Sensitivity];
                    // An absent header gives 0, Personal 1, Private 2, and any other value, such
                    // as Company-Confidential, 3. Matching ignores case and surrounding spaces.
                    mail.Sensitivity = string.IsNullOrEmpty(sensitivity) ? 0
                        : sensitivity.Trim().Equals("Personal", StringComparison.OrdinalIgnoreCase) ? 1
                        : sensitivity.Trim().Equals("Private", StringComparison.OrdinalIgnoreCase) ? 2 : 3;
                    using (MemoryStream headers = new MemoryStream())
                    {
                        // The whole header block is written out as bytes and read back as UTF-8
                        // text.
                        message.Headers.WriteTo(headers);
                        mail.TransportMessageHeader = System.Text.Encoding.UTF8.GetString(headers.ToArray());
                    }
                    mail.Attachments.Clear();
                    // A null filter keeps all attachments.
                    if (p_objAttachFilter == null || !p_objAttachFilter.ExcludeAll)
                    {
                        foreach (MimeEntity entity in message.Attachments)
                        {
                            Attachment attachment = new Attachment();
                            using (MemoryStream content = new MemoryStream())
                            {
                                // An attached message is saved whole as EML bytes and named from
                                // its Content-Disposition, or message.eml if it has no name.
                                if (entity is MessagePart)
                                {
                                    ((MessagePart)entity).Message.WriteTo(content);
                                    attachment.FileName = entity.ContentDisposition?.FileName ?? "message.eml";
                                }
                                else
                                {
                                    MimePart part = (MimePart)entity;
                                    // DecodeTo removes the transfer encoding, such as base64, so
                                    // AsArray holds the attachment's own bytes.
                                    part.Content.DecodeTo(content);
                                    attachment.FileName = part.FileName ?? "attachment";
                                }
                                attachment.AsArray = content.ToArray();
                            }
                            // The default name "attachment" has no extension, so Extension is then
                            // empty.
                            attachment.Extension = Path.GetExtension(attachment.FileName);
                            mail.Attachments.Add(attachment);
                        }
                    }
                    // Size is the EML file's length on disk, not a sum of the parts.
                    mail.Size = new FileInfo(p_strEMLPath).Length;
                }
                return true;
            }
            catch (Exception)
            {
                // Any read or parse error ends here, and m_objMail may then be partly filled from
                // this file.
                return false;
            }
        }

        private static string JoinAddresses(InternetAddressList p_objList)
        {
            // Each mailbox becomes Name <address>, or the bare address when the name is empty. The
            // entries are joined with semicolons and no spaces, and an empty list gives an empty
            // string.
            return string.Join(";", p_objList.Mailboxes.Select(m => string.IsNullOrEmpty(m.Name) ? m.Address : m.Name + " <" + m.Address + ">"));
        }
    }
}
