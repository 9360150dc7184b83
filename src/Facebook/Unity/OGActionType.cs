/*
 * Three Open Graph action kinds, numbered from zero to two.
 */
namespace Facebook.Unity
{
    public enum OGActionType
    {
        SEND = 0,
        ASKFOR = 1,
        TURN = 2
    }
}
