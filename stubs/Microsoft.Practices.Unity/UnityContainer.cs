// Stand-in for Microsoft.Practices.Unity.UnityContainer: hands on to the NuGet Unity 5.11.10 container.
using Unity;

namespace Microsoft.Practices.Unity
{
    public class UnityContainer : global::Unity.UnityContainer
    {
        public T Resolve<T>()
        {
            return UnityContainerExtensions.Resolve<T>(this);
        }
    }
}
