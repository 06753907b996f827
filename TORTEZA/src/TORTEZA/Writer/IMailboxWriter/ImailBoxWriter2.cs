/*
 * Adds an export-completed event, Resume and StopMailboxWriter calls returning bool, and
 * GetSkippedMailList, which returns an untyped object.
 */
using TORTEZA.Writer.SysWriterCommon;

namespace TORTEZA.Writer.IMailboxWriter
{
	public interface ImailBoxWriter2 : IMailboxWriter, IWriter
	{
		event ExportCompleted OnExportCompleted;

		bool Resume();

		bool StopMailboxWriter();

		object GetSkippedMailList();
	}
}
