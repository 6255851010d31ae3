/*
 * Tests three things: the Launch scene quits when its server check cannot connect, StringCipher
 * round-trips text and rejects a wrong pass phrase, and Dataset persists records to
 * playerinfo.dat. The Launch and Dataset tests derive from GameTest, so each test gets an empty
 * data path of its own.
 */
using System.Security.Cryptography;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

public class LaunchTests : GameTest
{
	[Fact]
	public void LaunchGateQuitsWhenTheServerCannotBeReached()
	{
		// Without a reachable server, the error is printed, "quit" is the last line, and Start is
		// never loaded.
		string output = Play("Launch", "wait 1", "wait 5");

		Assert.Contains("Couldn't connect to server. Error: ", output);
		Assert.EndsWith("quit\n", output.Replace("\r", ""));
		Assert.DoesNotContain("scene: Start", output);
	}
}

public class StringCipherTests
{
	[Fact]
	public void LongTextComesBackAndEachEncryptionDiffers()
	{
		StringBuilder text = new StringBuilder();
		// Four hundred repetitions of the non-ASCII line make text spanning many cipher blocks.
		for (int i = 0; i < 400; i++)
			text.Append("Grüße, Ørsted ÅÄÖ ").Append(i);
		string plain = text.ToString();

		string first = StringCipher.Encrypt(plain, "pass phrase");
		string second = StringCipher.Encrypt(plain, "pass phrase");

		Assert.Equal(plain, StringCipher.Decrypt(first, "pass phrase"));
		// Encrypting the same text twice with the same phrase must give different cipher text.
		Assert.NotEqual(first, second);
	}

	[Fact]
	public void WrongPassPhraseThrows()
	{
		// A wrong key leaves valid padding by chance about once in 256 tries, so three
		// encryptions are tried and at least one must throw; none may give the text back.
		int thrown = 0;
		for (int i = 0; i < 3; i++)
		{
			string cipher = StringCipher.Encrypt("secret text", "right");
			try
			{
				Assert.NotEqual("secret text", StringCipher.Decrypt(cipher, "wrong"));
			}
			catch (CryptographicException)
			{
				thrown++;
			}
		}
		Assert.True(thrown > 0);
	}
}

public class DatasetTests : GameTest
{
	[Fact]
	public void StoredRecordsAreReadBackByANewDataset()
	{
		Dataset first = new Dataset();
		first.Set("sc_1_1", "3");
		// Storing a null value still keeps the key, so a new Dataset can tell it apart from an
		// absent one.
		first.Put("empty", null);

		Dataset second = new Dataset();

		Assert.Equal("3", second.Get("sc_1_1"));
		Assert.True(second.Records.ContainsKey("empty"));
		Assert.Null(second.Get("empty"));
		Assert.Null(second.Get("missing"));
	}

	[Fact]
	public void UnreadableFileLeavesRecordsEmptyAndIsOverwritten()
	{
		string path = Path.Combine(Application.persistentDataPath, "playerinfo.dat");
		// Five bytes that cannot be parsed leave the new Dataset empty. The next Set rewrites the
		// file, so a later Dataset reads exactly one record.
		File.WriteAllBytes(path, new byte[] { 5, 0, 0, 0, 200 });

		Dataset broken = new Dataset();
		Assert.Empty(broken.Records);
		broken.Set("ky", "2");

		Dataset next = new Dataset();
		Assert.Single(next.Records);
		Assert.Equal("2", next.Get("ky"));
	}
}
