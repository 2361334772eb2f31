/*
 * The name the scripts log through. Files in the global namespace and files inside galveLix both
 * write Console.trace(...); these two classes only derive from branoren.MyConsole so that the name
 * resolves to the game's console (and not System.Console) wherever it is written.
 */
public class Console : branoren.MyConsole
{
}

namespace galveLix
{
	public class Console : branoren.MyConsole
	{
	}
}
