using Xunit;

// The tests create WinForms controls; Mono's WinForms is not safe to use from several threads at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
