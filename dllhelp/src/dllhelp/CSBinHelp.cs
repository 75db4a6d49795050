/*
 * Declares an empty public class in the dllhelp namespace, holding no members or behavior.
 */
namespace dllhelp
{
    public class CSBinHelp
    {
    }
}
