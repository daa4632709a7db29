/*
 * Manual motor direction; Forward is 0 and the default.
 */
namespace LANVAFEN.Service.Model.Enums
{
    public enum MotorManualMoveType
    {
        Forward,
        Inversion,
    }
}
