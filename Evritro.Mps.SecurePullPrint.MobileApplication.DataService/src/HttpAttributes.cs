/*
 * Declares empty attributes named after common HTTP routing attributes, nested in a static class;
 * none stores data, and RouteAttribute accepts a template but keeps nothing.
 */
using System;

namespace Evritro.Mps.SecurePullPrint.MobileApplication.DataService
{
    public static class HttpAttributes
    {
        public class FromBodyAttribute : Attribute
        {

        }

        public class HttpGetAttribute : Attribute
        {

        }

        public class HttpPostAttribute : Attribute
        {

        }

        public class HttpDeleteAttribute : Attribute
        {

        }

        public class RouteAttribute : Attribute
        {
            public RouteAttribute(string template)
            {
            }
        }
    }
}
