namespace Briletec
{
    /// <summary>
    /// The player's avatar in the top bar; TopBarView opens the profile when a click lands on
    /// this object.
    /// </summary>
    public class OwnAvatarImage : UIView
    {
    }
}
