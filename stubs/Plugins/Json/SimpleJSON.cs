// Stand-in for the SimpleJSON library (not the real library): the game's files only import the namespace
// (`using SimpleJSON;`) and call nothing in it, so it holds no public type.
namespace SimpleJSON
{
	static class NamespaceHolder
	{
	}
}
