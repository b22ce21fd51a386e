/*
 * Checks AppServiceProvider, the type-keyed service registry. The app must register the shared
 * graphics device manager under IGraphicsDeviceService and give the same registry to its content
 * manager. A type holds one service until it is removed, and null or mismatched arguments throw.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace Bubbles.Tests
{
    public class AppServiceProviderTests
    {
        [Fact]
        public void TheAppRegistersTheGraphicsDeviceServiceForTheContentManager()
        {
            App app = User.Start().App;

            Assert.Same(SharedGraphicsDeviceManager.Current, app.Services.GetService(typeof(IGraphicsDeviceService)));
            Assert.Same(app.Services, app.Content.ServiceProvider);
        }

        [Fact]
        public void ServicesAreAddedOncePerTypeFoundAndRemoved()
        {
            AppServiceProvider services = new AppServiceProvider();
            // The provider is registered under IServiceProvider as its own service, so the
            // instance does implement the key type.
            IServiceProvider service = services;

            services.AddService(typeof(IServiceProvider), service);

            Assert.Same(service, services.GetService(typeof(IServiceProvider)));
            Assert.Null(services.GetService(typeof(IGraphicsDeviceService)));
            // A second add for a type already held throws even with a different instance; it does
            // not replace the first.
            Assert.Throws<ArgumentException>(() => services.AddService(typeof(IServiceProvider), new AppServiceProvider()));
            services.RemoveService(typeof(IServiceProvider));
            Assert.Null(services.GetService(typeof(IServiceProvider)));
        }

        [Fact]
        public void NullOrMismatchedArgumentsAreRejected()
        {
            AppServiceProvider services = new AppServiceProvider();

            Assert.Equal("serviceType", Assert.Throws<ArgumentNullException>(() => services.AddService(null, services)).ParamName);
            Assert.Equal("service", Assert.Throws<ArgumentNullException>(() => services.AddService(typeof(AppServiceProvider), null)).ParamName);
            Assert.Throws<ArgumentNullException>(() => services.GetService(null));
            Assert.Throws<ArgumentNullException>(() => services.RemoveService(null));
            // AppServiceProvider does not implement IGraphicsDeviceService, so adding it under
            // that type is refused.
            Assert.Throws<ArgumentException>(() => services.AddService(typeof(IGraphicsDeviceService), services));
        }
    }
}
