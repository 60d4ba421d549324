// The menu flow's scene: written with the menu flow's classes (issue 3).
using System.Text;

public class MenuScene : Host
{
	protected override void Build() { }
	protected override void Print(StringBuilder screen) { }
}
