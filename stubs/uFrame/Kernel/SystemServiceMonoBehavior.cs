// Stand-in for uFrame.Kernel's ISystemService and SystemServiceMonoBehavior: services on the kernel object that the
// kernel registers, injects, then calls Setup() (where they subscribe with OnEvent) and Loaded() on.
namespace uFrame.Kernel
{
    public interface ISystemService
    {
        void Setup();
        void Loaded();
    }

    public class SystemServiceMonoBehavior : uFrameComponent, ISystemService
    {
        public virtual void Setup() { }
        public virtual void Loaded() { }
    }
}
