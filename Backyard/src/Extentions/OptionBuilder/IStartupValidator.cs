/*
 * Internal contract for a check that runs through a single parameterless Validate call.
 */
namespace Backyard.Extentions.OptionBuilder
{
    internal interface IStartupValidator
    {
        void Validate();
    }
}
