using System.Runtime.CompilerServices;
using TORTEZA.Writer.SysWriterCommon;

namespace TORTEZA.Writer.IMailboxWriter
{
	public abstract class IMailboxWriterFactory
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected IMailboxWriterFactory()
		{
		}

		public abstract IMailboxWriter CreateInstance(CreateMailboxWriterParams p_objCreateParam);
	}
}
