/*
 * Holds shared icon heights for driver, resource and manager views.
 */
namespace MEKM3.DbIcons;

public static class DriverIcons
{
    public static int IconHeight;
}

public static class DriverRessourceIcons
{
    public static int IconHeight;
}

public static class MekmManagerIcons
{
    public static int IconHeight;
}
