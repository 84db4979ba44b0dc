using System;
using System.IO;
using System.Linq;
using Foundation.Common.Networking.DomainName;
using Xunit;

namespace Velbelor.Tests.Networking
{
	public class DnsPacketParserTests
	{
		private static readonly IDnsPacketParser Parser = (IDnsPacketParser)Activator.CreateInstance(
			typeof(IDnsPacketParser).Assembly.GetType("Foundation.Common.Networking.DomainName.Internal.DnsPacketParser"), true);

		// Header: id, flags, 1 question, 2 answers, 0 authority, 0 additional.
		private static byte[] Reply(ushort flags, ushort secondAnswerType, params byte[] secondAnswerData)
		{
			return new byte[] { 0x12, 0x34, (byte)(flags >> 8), (byte)flags, 0, 1, 0, 2, 0, 0, 0, 0 }
				// Question at offset 12: example.com, type A, class IN.
				.Concat(new byte[] { 7, (byte)'e', (byte)'x', (byte)'a', (byte)'m', (byte)'p', (byte)'l', (byte)'e', 3, (byte)'c', (byte)'o', (byte)'m', 0, 0, 1, 0, 1 })
				// Answer: pointer to offset 12, type A, class IN, TTL, 4 bytes of address.
				.Concat(new byte[] { 0xC0, 0x0C, 0, 1, 0, 1, 0, 0, 0x0E, 0x10, 0, 4, 192, 0, 2, 1 })
				.Concat(new byte[] { 0xC0, 0x0C, (byte)(secondAnswerType >> 8), (byte)secondAnswerType, 0, 1, 0, 0, 0x0E, 0x10, 0, (byte)secondAnswerData.Length })
				.Concat(secondAnswerData)
				.ToArray();
		}

		private static readonly byte[] Ipv6Address = { 0x20, 0x01, 0x0D, 0xB8, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 1 };

		[Fact]
		public void ReplyGivesQuestionedNamesAndAddressAnswers()
		{
			var response = Parser.ParseResponse(Reply(0x8180, 28, Ipv6Address));

			Assert.Equal(new[] { "example.com" }, response.Questions);
			Assert.Equal(new[] { "example.com", "example.com" }, response.Answers.Select(x => x.Domain));
			Assert.Equal(new[] { "192.0.2.1", "2001:db8::1" }, response.Answers.Select(x => x.Address.ToString()));
		}

		[Fact]
		public void QueriesAndRecordsOfUnknownTypeGiveEmptyResponse()
		{
			// A query (QR bit clear) and a reply holding a CNAME record.
			Assert.Same(DnsResponse.Empty, Parser.ParseResponse(Reply(0x0100, 28, Ipv6Address)));
			Assert.Same(DnsResponse.Empty, Parser.ParseResponse(Reply(0x8180, 5, 0xC0, 0x0C)));
		}

		[Fact]
		public void TruncatedPacketsAndForwardPointersAreInvalidData()
		{
			var packet = Reply(0x8180, 28, Ipv6Address);
			Assert.Throws<InvalidDataException>(() => Parser.ParseResponse(packet.Take(packet.Length - 3).ToArray()));

			// The first answer's name points at itself instead of an earlier name.
			packet[30] = 29;
			Assert.Throws<InvalidDataException>(() => Parser.ParseResponse(packet));
		}
	}
}
