using Xunit;

// The client and the engine keep their state in statics (the frame loop, the UI stage, the
// battle tables), so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
