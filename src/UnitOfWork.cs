/*
 * Resolves services from the injected IServiceProvider each time a property is read, and returns
 * null for unregistered types. Dispose only writes a console message.
 */
using System;
using Microsoft.Extensions.DependencyInjection;

namespace GarriRia
{

    public class UnitOfWork: IRepository, IDisposable
    {
        private readonly IServiceProvider Provider;

        public UnitOfWork(IServiceProvider provider) =>
            Provider = provider;

        private T ServisGetir<T>() => Provider.GetService<T>();
        
        public GarriRia GarriRia => ServisGetir<GarriRia>();

        public void Dispose()
        {
            Console.WriteLine("Disposing");
        }

    }
}
