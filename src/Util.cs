/// <summary>
/// System utilities.
/// </summary>
public static class Util {

	public static string TrimCharacters(string stringToTrim, string charactersToRemove) {
		// Iterate through every character that needs to be removed
		foreach (char charStr in charactersToRemove) {
			// Iterate through every character of the string
				for (int i = 0; i < stringToTrim.Length; i++) {
				// If the character matches remove it
				if (stringToTrim[i] == charStr) {
					stringToTrim = stringToTrim.Remove(i, 1);
					i--;
				}
			}
		}
		return stringToTrim;
	}
}
