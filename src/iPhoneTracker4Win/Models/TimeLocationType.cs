/*
 * Marks a location as one of two kinds, cell or wifi.
 */
namespace iPhoneTracker4Win.Models
{
    public enum TimeLocationType {
        CellLocation,
        WifiLocation
    }
}
