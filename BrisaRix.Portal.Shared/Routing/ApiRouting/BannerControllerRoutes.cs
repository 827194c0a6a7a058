/*
 * Builds banner API paths; GetById, Update and Delete return identical text, as do GetAll and Add,
 * so only the HTTP method tells them apart.
 */
namespace BrisaRix.Portal.Shared.Routing.ApiRouting;

public class BannerControllerRoutes
{
    internal const string Root = "api/config/banners";

    public static string GetById(int id) => $"{Root}/{id}";
    
    public static string GetAll() => Root;
    
    public static string Add() => Root;
    
    public static string Update(int id) => $"{Root}/{id}";
    
    public static string Delete(int id) => $"{Root}/{id}";

}
