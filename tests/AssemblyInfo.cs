// The engine stand-in keeps its scene and time in static state, so tests must not run in parallel.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
