// Many files name the route classes as ApiRouting.XControllerRoutes, which needs this alias.
global using ApiRouting = BrisaRix.Portal.Shared.Routing.ApiRouting;
