// Starts the game at its splash screen and runs it: one typed command a line, each followed by the screen.
Scenes.Start();
Scenes.Print();
string line;
while (!Scenes.quit && (line = System.Console.ReadLine()) != null && line.Trim() != "quit")
{
	Scenes.Command(line);
	Scenes.Print();
}
