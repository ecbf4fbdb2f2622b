// Stand-in for Microsoft.Practices.Unity (Unity 2 dependency injection container): only the
// members that Framework.Core's UContainer and SolreNix.Core's handler attributes call. Types are
// mapped and built for real: the constructor with the most parameters, each resolved in turn, then
// the injected properties; registrations marked for interception come back behind a proxy that runs
// the HandlerAttribute call handlers (see Interception.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Microsoft.Practices.Unity
{
    public interface IUnityContainer
    {
        /// <summary>
        /// Unity's RegisterType takes a LifetimeManager and InjectionMember values, not a property
        /// map and an intercept flag; here each resolve builds a new object, like Unity's default
        /// lifetime.
        /// </summary>
        IUnityContainer RegisterType(Type from, Type to, string name, IDictionary<string, Type> injectedProperties, bool intercept);

        object Resolve(Type t, string name);
    }

    public class UnityContainer : IUnityContainer
    {
        private class Registration
        {
            public Type MapTo;
            public bool Intercept;
            public IDictionary<string, Type> Properties;
        }

        private readonly Dictionary<string, Registration> registrations = new Dictionary<string, Registration>();
        private readonly object sync = new object();

        private static string Key(Type t, string name)
        {
            return t.AssemblyQualifiedName + "|" + (name ?? string.Empty);
        }

        public IUnityContainer RegisterType(Type from, Type to, string name, IDictionary<string, Type> injectedProperties, bool intercept)
        {
            lock (sync)
            {
                registrations[Key(from, name)] = new Registration
                {
                    MapTo = to ?? from,
                    Intercept = intercept,
                    Properties = injectedProperties
                };
            }
            return this;
        }

        public object Resolve(Type t, string name)
        {
            Registration registration;
            lock (sync)
            {
                registrations.TryGetValue(Key(t, name), out registration);
            }
            if (registration == null)
            {
                if (t.IsInterface || t.IsAbstract)
                    throw new ResolutionFailedException(t, name, "The type is not registered and cannot be constructed.");
                return Build(t, null);
            }
            object built = Build(registration.MapTo, registration.Properties);
            // Only interface requests are wrapped, while Unity's TransparentProxyInterceptor also
            // handles MarshalByRefObject classes.
            if (registration.Intercept && t.IsInterface)
                built = InterceptionExtension.InterceptingProxy.Wrap(t, built, this);
            return built;
        }

        private object Build(Type type, IDictionary<string, Type> properties)
        {
            // Unity's InjectionConstructor attribute is not looked at; the constructor with the
            // most parameters always wins.
            ConstructorInfo constructor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
            if (constructor == null)
                throw new ResolutionFailedException(type, null, "The type has no public constructor.");
            object[] arguments = constructor.GetParameters().Select(p => Resolve(p.ParameterType, null)).ToArray();
            object built = constructor.Invoke(arguments);
            if (properties != null)
            {
                foreach (KeyValuePair<string, Type> property in properties)
                {
                    PropertyInfo info = type.GetProperty(property.Key);
                    if (info == null)
                        throw new ResolutionFailedException(type, null, "The type has no property " + property.Key + ".");
                    info.SetValue(built, Resolve(property.Value ?? info.PropertyType, null), null);
                }
            }
            return built;
        }
    }

    public static class UnityContainerExtensions
    {
        public static T Resolve<T>(this IUnityContainer container)
        {
            return (T)container.Resolve(typeof(T), null);
        }

        public static T Resolve<T>(this IUnityContainer container, string name)
        {
            return (T)container.Resolve(typeof(T), name);
        }
    }

    public class ResolutionFailedException : Exception
    {
        public ResolutionFailedException(Type typeRequested, string nameRequested, string message)
            : base(string.Format("Resolution of the dependency failed, type = \"{0}\", name = \"{1}\". {2}", typeRequested, nameRequested ?? "(none)", message))
        {
        }
    }
}

namespace Microsoft.Practices.Unity.Utility
{
    public static class Guard
    {
        public static void ArgumentNotNull(object argumentValue, string argumentName)
        {
            if (argumentValue == null) throw new ArgumentNullException(argumentName);
        }
    }
}
