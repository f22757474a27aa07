namespace Welravia
{
    // The View is able to observe and set properties on ViewModels.
    public class GameMessageUIView : GameMessageUIViewBase
    {
        public GameMessageUIView()
        {
            
        }
    }
}
