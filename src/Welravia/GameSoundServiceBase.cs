/*
 * Routes nine sound and music command types, received as kernel events, to virtual handler methods
 * that do nothing here. Setup wires each command type to its handler, so a subclass adds behaviour
 * by overriding only the handlers it needs.
 */
using UniRx;

namespace Welravia
{
    
public class GameSoundServiceBase : uFrame.Kernel.SystemServiceMonoBehavior
{
        
	public GameSoundServiceBase()
	{
	}


        public override void Setup()
        {
            // The base kernel setup runs before any command subscriptions are made.
            base.Setup();
		// Each published command of this type calls the matching handler; because the handlers are
		// virtual, a subclass's override is the one that runs.
		this.OnEvent<RefreshMusicCommand>().Subscribe(RefreshMusicCommandHandler);
		this.OnEvent<FadeOutMusicCommand>().Subscribe(FadeOutMusicCommandHandler);
		this.OnEvent<FadeInMusicCommand>().Subscribe(FadeInMusicCommandHandler);
		this.OnEvent<PlayEffectSoundCommand>().Subscribe(PlayEffectSoundCommandHandler);
		this.OnEvent<PlayUIEffectSoundCommand>().Subscribe(PlayUIEffectSoundCommandHandler);
		this.OnEvent<ClearMusicCommand>().Subscribe(ClearMusicCommandHandler);
		this.OnEvent<ClearAllMusicCommand>().Subscribe(ClearAllMusicCommandHandler);
		this.OnEvent<SetVolumeCommand>().Subscribe(SetVolumeCommandHandler);
		this.OnEvent<SetMusicCommand>().Subscribe(SetMusicCommandHandler);
        }

    /// <summary>
    /// Empty by default, so an unhandled command is simply ignored.
    /// </summary>
    public virtual void RefreshMusicCommandHandler(RefreshMusicCommand data)
    {
    }

    public virtual void FadeOutMusicCommandHandler(FadeOutMusicCommand data)
    {
    }

    public virtual void FadeInMusicCommandHandler(FadeInMusicCommand data)
    {
    }

    public virtual void PlayEffectSoundCommandHandler(PlayEffectSoundCommand data)
    {
    }

    public virtual void PlayUIEffectSoundCommandHandler(PlayUIEffectSoundCommand data)
    {
    }

    public virtual void ClearMusicCommandHandler(ClearMusicCommand data)
    {
    }

    public virtual void ClearAllMusicCommandHandler(ClearAllMusicCommand data)
    {
    }

    public virtual void SetVolumeCommandHandler(SetVolumeCommand data)
    {
    }

    public virtual void SetMusicCommandHandler(SetMusicCommand data)
    {
    }
}
}
