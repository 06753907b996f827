using System.Runtime.CompilerServices;

// The wizard reaches LN8_5Writer through the public LN8_5WriterCreator: opening this library's
// internals to it would also open the internal System.Configuration.ConfigurationManager here,
// which then clashes with the real one in the wizard (CS0433).
[assembly: InternalsVisibleTo("Tests")]
