using System;
using System.Collections.Generic;

class Base32
{
	private const string Alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ234567";

	/// <summary>
	/// RFC 4648 alphabet, any case, 5 bits a character, most significant first. The last
	/// partial byte is kept, filled with zeros. A character outside the alphabet gives an empty array.
	/// </summary>
	public static byte[] Decode( string _text )
	{
		List<byte> bytes = new List<byte>();
		int buffer = 0;
		int bits = 0;

		foreach( char c in _text.ToUpperInvariant() )
		{
			int value = Alphabet.IndexOf(c);
			if( value < 0 )
				return new byte[0];

			buffer = (buffer << 5) | value;
			bits += 5;
			if( bits >= 8 )
			{
				bits -= 8;
				bytes.Add( (byte)(buffer >> bits) );
				buffer &= (1 << bits) - 1;
			}
		}
		if( bits > 0 )
			bytes.Add( (byte)(buffer << (8 - bits)) );

		return bytes.ToArray();
	}
}
