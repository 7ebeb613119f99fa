using Xunit;

// The engine stand-in runs one frame loop for the whole process, as the engine does: tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
