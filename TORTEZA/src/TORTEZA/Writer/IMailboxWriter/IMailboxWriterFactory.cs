/*
 * Abstract factory whose subclasses implement CreateInstance to build an IMailboxWriter from
 * CreateMailboxWriterParams.
 */
using TORTEZA.Writer.SysWriterCommon;

namespace TORTEZA.Writer.IMailboxWriter
{
	public abstract class IMailboxWriterFactory
	{
		protected IMailboxWriterFactory()
		{
		}

		public abstract IMailboxWriter CreateInstance(CreateMailboxWriterParams p_objCreateParam);
	}
}
