/*
 * Exposes one static Query_vba1_service instance, created once when the class is first used.
 */
using Google.Protobuf;
using Grpc.Core;

namespace GalsaVan.RestApi
{
    class Services
    {
        public static Query_vba1_service query_vba1_service = new Query_vba1_service();

        public Services()
        {
        }
    }
}
