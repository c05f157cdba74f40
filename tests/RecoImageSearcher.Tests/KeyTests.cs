/*
 * Test parallelization is turned off because the key test writes and deletes key.xml beside the
 * executable.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class KeyTests
{
	[Fact]
	public void WrongKeysAreRefusedAndNothingIsSaved()
	{
		string file = Application.StartupPath + "/key.xml";
		try
		{
			Assert.False(SKey.ValidateKey(""));
			Assert.False(SKey.ValidateKey("ABCDEFGH"));
			Assert.False(SKey.ValidateKey(new string('A', 42)));
			Assert.False(SKey.IsValid);

			SKey.SaveKey(new string('A', 42));
			Assert.False(File.Exists(file));

			File.WriteAllText(file, "<key value=\"" + new string('B', 42) + "\"/>");
			SKey.LoadKey();
			Assert.False(SKey.IsValid);
		}
		finally
		{
			File.Delete(file);
		}
	}

	[Fact]
	public void Base32DecodesFiveBitsACharacterKeepingThePartialByte()
	{
		Assert.Equal(10, Base32.Decode(new string('A', 16)).Length);
		// 26 characters give 130 bits: 16 whole bytes plus 2 bits kept as a seventeenth,
		// zero-filled byte.
		Assert.Equal(17, Base32.Decode(new string('A', 26)).Length);
		Assert.Equal(new byte[] { 0x66, 0x6F, 0x6F, 0x62, 0x61 }, Base32.Decode("mzxw6ytb"));
		// Because 1 is outside the alphabet, the whole result is empty.
		Assert.Empty(Base32.Decode("MZXW6YT1"));
	}
}
