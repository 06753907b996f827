/*
 * Declares an empty internal ConfigurationManager class in the System.Configuration namespace.
 */
using System.Configuration;

namespace System.Configuration
{
    class ConfigurationManager
    {
    }
}
