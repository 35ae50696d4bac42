// The program's singletons (skin, language, data, plug-ins) are shared by every test: run them one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
