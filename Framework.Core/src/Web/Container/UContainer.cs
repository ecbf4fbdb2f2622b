/*
 * Lazily builds one process-wide Unity container from the unity configuration section and resolves
 * types from it.
 */
using System.Configuration;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Unity.Configuration;

namespace Framework.Core.Web.Container
{
    /// <summary>
    /// Unity容器：注册来自配置文件的 unity 节
    /// </summary>
    public static class UContainer
    {
        private static readonly object sync = new object();
        private static IUnityContainer container;

        /// <summary>
        /// 当前容器，首次使用时按配置创建
        /// </summary>
        public static IUnityContainer Container
        {
            get
            {
                // Every access takes the lock, not just the first one that creates the container.
                // The field is assigned only after Configure returns, so if configuration throws
                // it stays null and the next access tries again. With no unity section the
                // container is created empty.
                lock (sync)
                {
                    if (container == null)
                    {
                        IUnityContainer newContainer = new UnityContainer();
                        UnityConfigurationSection section = ConfigurationManager.GetSection(UnityConfigurationSection.SectionName) as UnityConfigurationSection;
                        if (section != null)
                            section.Configure(newContainer);
                        container = newContainer;
                    }
                    return container;
                }
            }
        }

        public static T Resolve<T>()
        {
            return Container.Resolve<T>();
        }
    }
}
