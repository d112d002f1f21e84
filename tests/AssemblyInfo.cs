using Xunit;

// The tests share the WinForms driver, the core's static state and the application globals: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
