/*
 * Extends IWriter with an event that passes the CreateParams and a boolean result for user
 * authentication; ExportCompleted is used by ImailBoxWriter2.
 */
using TORTEZA.Writer.SysWriterCommon;

namespace TORTEZA.Writer.IMailboxWriter
{
	public delegate void UserAuthentication(CreateParams p_objCreateParam, bool result);
	public delegate void ExportCompleted();

	public interface IMailboxWriter : IWriter
	{
		event UserAuthentication eve_UserAuthentication;
	}
}
