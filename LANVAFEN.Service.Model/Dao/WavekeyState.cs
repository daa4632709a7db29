/*
 * Two states; Doing is 0, so an unset value reads as Doing.
 */
namespace LANVAFEN.Service.Model.Dao
{
    public enum WavekeyState
    {
        Doing,
        Finish,
    }
}
