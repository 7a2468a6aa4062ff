using Xunit;

// The WinForms tests share one message loop and the settings tests change the working folder.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
