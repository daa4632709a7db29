/*
 * Undefine is 0, so SampleDetail's AcidBaseProp starts as Undefine.
 */
namespace LANVAFEN.Service.Model.Enums
{
    /// <summary>
    /// 酸碱性
    /// </summary>
    public enum AcidBase
    {
        Undefine,
        Acid,
        Alkali,
    }
}
