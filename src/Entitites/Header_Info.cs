/*
 * Three string values carried inside a PaymentRequest; none is validated here.
 */
using System;

namespace GarriRia.Entitites
{
    public class Header_Info
    {
        public string Password { get; set; }
        public String TrackId { get; set; }
        public string UserName { get; set; }
    }
}
