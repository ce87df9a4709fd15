// Stand-in for PlayMaker (HutongGames.Extensions): the namespace src opens; nothing in it is called.
namespace HutongGames.Extensions {
	static class Placeholder { }
}
