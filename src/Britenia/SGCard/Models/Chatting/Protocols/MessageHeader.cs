/*
 * Wire header packed with no padding: a 4-byte int size followed by a 2-byte type, 6 bytes in all.
 */
namespace Britenia.SGCard.Models.Chatting.Protocols {
	using System;
	using System.Runtime.InteropServices;
	using System.Xml.Serialization;

	[Serializable]
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MessageHeader {
		[XmlAttribute("Size")]
		public int Size { get; set; }
		[XmlAttribute("Type")]
		public ushort Type { get; set; }
	}
}
