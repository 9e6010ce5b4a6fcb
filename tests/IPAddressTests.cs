/*
 * Each row names one kind. Every classifier must be true for that kind and false for all others,
 * so a single address tests every predicate.
 */
using System.Net;
using Xunit;

public class IPAddressTests
{
    [Theory]
    [InlineData("10.1.2.3", "lan")]
    [InlineData("172.16.0.1", "lan")]
    [InlineData("172.31.255.255", "lan")]
    [InlineData("192.168.1.1", "lan")]
    [InlineData("224.0.0.1", "multicast")]
    [InlineData("239.255.255.250", "multicast")]
    [InlineData("169.254.1.1", "windows")]
    [InlineData("240.0.0.1", "reserved")]
    [InlineData("0.1.2.3", "any")]
    [InlineData("127.0.0.1", "loopback")]
    [InlineData("::1", "ipv6")]
    [InlineData("172.32.0.1", "wan")]
    public void ClassifiesAddresses(string text, string kind)
    {
        var address = IPAddress.Parse(text);
        Assert.Equal(kind == "lan", address.IsIPv4LocalAreaNetwork());
        Assert.Equal(kind == "multicast", address.IsIPv4Multicast());
        Assert.Equal(kind == "windows", address.IsIPv4WindowsReserved());
        Assert.Equal(kind == "reserved", address.IsIPv4Reserved());
        Assert.Equal(kind == "any", address.IsIPv4Any());
        Assert.Equal(kind == "loopback" || text == "::1", address.IsLoopback());
        Assert.Equal(kind != "ipv6", address.IsIPv4());
        Assert.Equal(kind == "wan", address.IsIPv4WideAreaNetwork());
    }
}
