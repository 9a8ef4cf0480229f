// Stand-in for Biomni's Directa SDK (Biomni.Directa.Sdk.V1), which no registry serves.
// helper.cs and XmlHelper.cs only name its namespace in a using line; nothing of it is called.
namespace Biomni.Directa.Sdk.V1
{
}
