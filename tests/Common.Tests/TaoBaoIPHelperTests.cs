/*
 * Tests the visitor IP lookup against a stub HTTP service started per test and reached through
 * http_proxy. Each Web.Start call makes a new current request whose remote address is the visitor
 * IP the helper sends, so one test checks a known address, a second known one and an unknown one
 * in turn.
 */
using System;
using Xunit;

namespace Common.Tests
{
    /// <summary>
    /// Job 18: the visitor's IP location, through the stand-in for the location service
    /// (stubs/ip_location.py), which http_proxy puts in the service's place.
    /// </summary>
    public class TaoBaoIPHelperTests : IDisposable
    {
        private readonly Stub stub = new Stub("ip_location.py");

        public TaoBaoIPHelperTests()
        {
            // Set for the whole process; Dispose stops the stub but leaves the variable in place.
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + stub.Port);
        }

        public void Dispose()
        {
            stub.Dispose();
        }

        [Fact]
        public void GetTaoBaoIp_locates_the_visitor()
        {
            // Each Start replaces HttpContext.Current, so the next lookup uses this remote
            // address.
            Web.Start(remoteAddress: "198.51.100.7");
            TaoBaoIp beijing = TaoBaoIPHelper.GetTaoBaoIp();
            Assert.Equal(0, beijing.code);
            Assert.Equal("中国 CN 华北 100000 北京市", string.Join(" ", beijing.data.country, beijing.data.country_id,
                beijing.data.area, beijing.data.area_id, beijing.data.region));

            Web.Start(remoteAddress: "203.0.113.20");
            Assert.Equal("广东省", TaoBaoIPHelper.GetTaoBaoIp().data.region);

            // An address the stub does not know gives a non-zero code and null data rather than an
            // exception.
            Web.Start(remoteAddress: "2001:db8::1");
            TaoBaoIp unknown = TaoBaoIPHelper.GetTaoBaoIp();
            Assert.NotEqual(0, unknown.code);
            Assert.Null(unknown.data);
        }
    }
}
