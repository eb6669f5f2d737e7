/*
 * Abstract base class that gives derived services the UnitOfWork through a get-only property and
 * the configuration through a protected field.
 */
using Microsoft.Extensions.Configuration;

namespace GarriRia
{
    public abstract class ServiceTemel : IRepository
    {
        protected UnitOfWork U { get; }
        protected IConfiguration Config;

        public ServiceTemel(UnitOfWork u, IConfiguration config)
        {
            this.U = u;
            this.Config = config;
        }

    }
}
