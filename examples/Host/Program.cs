// The engine's part for a short run of the game: logo scene, start-up, main scene, a few taps.
UnityEngine.Engine.Tick();
