// The tests share one stand-in database and one print queue: run them one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
