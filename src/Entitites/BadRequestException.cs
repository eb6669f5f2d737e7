/*
 * Exception type whose message the controller actions copy into the detail of a 400 response.
 */
using System;

namespace GarriRia.Entitites
{
    public class BadRequestException : Exception
    {
        public string AnyAdditionalProperty { get; }

        public BadRequestException(string message, string anyAdditionalProperty) : base(message)
        {
            AnyAdditionalProperty = anyAdditionalProperty;
        }
    }
}
