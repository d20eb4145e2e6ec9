// Stands in for the Azure Mobile Services client's query namespace
// (Microsoft.WindowsAzure.MobileServices.Query), which the game imports but uses no type of.
namespace Microsoft.WindowsAzure.MobileServices.Query
{
    internal static class NamespacePlaceholder { }
}
