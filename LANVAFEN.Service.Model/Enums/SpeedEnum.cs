/*
 * Single member; casting SpeedEnum.One to int yields 1000.
 */
namespace LANVAFEN.Service.Model.Enums
{
    public enum SpeedEnum
    {
        One=1000,//速度参数
    }
}
