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
                lock (sync)
                {
                    if (container == null)
                    {
                        IUnityContainer newContainer = new UnityContainer();
                        UnityConfigurationSection section = ConfigurationManager.GetSection(UnityConfigurationSection.SectionName) as UnityConfigurationSection;
                        if (section == null)
                        {
                            // Mono 在非Web宿主中启动System.Web后只读机器的Web配置，此时读程序域自己的配置文件
                            ExeConfigurationFileMap map = new ExeConfigurationFileMap { ExeConfigFilename = System.AppDomain.CurrentDomain.SetupInformation.ConfigurationFile };
                            section = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None).GetSection(UnityConfigurationSection.SectionName) as UnityConfigurationSection;
                        }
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
