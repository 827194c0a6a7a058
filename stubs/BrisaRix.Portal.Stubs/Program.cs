// Stand-in for the portal's outside servers (sign-in server and REST API): entry point only.
// All setup lives in StubServer so tests can build the same program in-process.
BrisaRix.Portal.Stubs.StubServer.Build(args).Run();
