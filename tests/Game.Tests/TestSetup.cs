using Xunit;

// The engine stand-in, PlayerPrefs and the game's statics (mResource ...) are shared by every test: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
