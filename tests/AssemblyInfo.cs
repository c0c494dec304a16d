using Xunit;

// Elvera's XCore and Settings are static: the tests share them, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
