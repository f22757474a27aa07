/*
 * Concrete system loader whose Load override only runs the base class registration.
 */
namespace Welravia
{
    public class GameSystemLoader : GameSystemLoaderBase
    {
        #region Public Methods

        public override void Load()
        {
            base.Load();
        }

        #endregion Public Methods
    }
}
