/*
 * Static getters and setters that persist player progress through CPlayerPrefs. Keys that end in
 * "W" plus GameManager.Instance.data.name are kept separately for each data name. These include
 * discount, places, slots, plane and airline unlocks, and coin prices. The other keys are shared
 * across all data names: ruby prices, current plane index, player level, pass points, XP, the
 * bought-plane count and the tutorial flags. Each getter returns a default when its key is unset,
 * and some defaults come from the current data. Any scoped call needs GameManager.Instance.data to
 * be set first.
 */
using Numerics;
using UnityEngine;
using ZKWCryptoPlayerPrefs;

namespace Utilities
{
    public class Utils
    {
        public static int GetUnlockedDiscountLevel()
        {
            return CPlayerPrefs.GetInt("unlocked_discountW" + GameManager.Instance.data.name, 0);
        }

        public static void SetUnlockedDiscountLevel(int level)
        {
            CPlayerPrefs.SetInt("unlocked_discountW" + GameManager.Instance.data.name, level);
        }

        public static void SetNumOfPlaces(int number)
        {
            CPlayerPrefs.SetInt("num_of_placesW" + GameManager.Instance.data.name, number);
        }

        /// <summary>
        /// If nothing has been stored yet, this returns the data's startingParkingPlaces rather
        /// than a fixed number.
        /// </summary>
        public static int GetNumOfPlaces()
        {
            return CPlayerPrefs.GetInt("num_of_placesW" + GameManager.Instance.data.name,
                GameManager.Instance.data.startingParkingPlaces);
        }

        /// <summary>
        /// Prices are saved as strings so they can hold BigInteger values. The default is
        /// BASE_PRICE * 6^index, worked out in float by Mathf.Pow and then cut down to a long. For
        /// example, BASE_PRICE 10 and index 2 gives 10 * 36 = 360.
        /// </summary>
        public static BigInteger GetPrice(int index)
        {
            return new BigInteger(CPlayerPrefs.GetString(
                "plane_price_" + index + "W" + GameManager.Instance.data.name,
                ((long)(GameManager.Instance.data.BASE_PRICE *
                       Mathf.Pow(6, index))).ToString()));
        }

        public static void SetPrice(int index, BigInteger newPrice)
        {
            CPlayerPrefs.SetString("plane_price_" + index + "W" + GameManager.Instance.data.name, newPrice.ToString());
        }

        /// <summary>
        /// This key is not scoped by data name. The default is 2^(index - 6) truncated to an int:
        /// index 8 gives 4, index 6 gives 1, and index 5 gives 0.5, which truncates to 0.
        /// </summary>
        public static BigInteger GetPriceRuby(int index)
        {
            return new BigInteger(CPlayerPrefs.GetString("plane_price_ruby_" + index,
                ((int)Mathf.Pow(2, index - 6)).ToString()));
        }

        public static void SetPriceRuby(int index, BigInteger newPrice)
        {
            CPlayerPrefs.SetString("plane_price_ruby_" + index, newPrice.ToString());
        }


        public static void SetCurrentPlaneIndex(int index)
        {
            CPlayerPrefs.SetInt("curr_plane_index", index);
        }

        public static int GetCurrentPlaneIndex()
        {
            return CPlayerPrefs.GetInt("curr_plane_index", 0);
        }

        public static void SetNumOfSlot(int number)
        {
            CPlayerPrefs.SetInt("num_of_slotW" + GameManager.Instance.data.name, number);
        }

        /// <summary>
        /// When unset, this falls back to the data's startingSlots, just as GetNumOfPlaces falls
        /// back to startingParkingPlaces.
        /// </summary>
        public static int GetNumOfSlot()
        {
            return CPlayerPrefs.GetInt("num_of_slotW" + GameManager.Instance.data.name,
                GameManager.Instance.data.startingSlots);
        }

        public static void SetUnlockedPlaneLevel(int level)
        {
            CPlayerPrefs.SetInt("unlocked_planeW" + GameManager.Instance.data.name, level);
        }

        public static int GetUnlockedPlaneLevel()
        {
            // Plane unlocks start at level 1, while the discount and airline unlock levels start
            // at 0.
            return CPlayerPrefs.GetInt("unlocked_planeW" + GameManager.Instance.data.name, 1);
        }

        public static void SetPlayerLevel(int level)
        {
            CPlayerPrefs.SetInt("player_level", level);
        }

        public static int GetPlayerLevel()
        {
            return CPlayerPrefs.GetInt("player_level", 1);
        }

        public static void SetPassLevelPoint(int point)
        {
            CPlayerPrefs.SetInt("pass_level_point", point);
        }

        /// <summary>
        /// A player with no stored value starts with 10 pass points.
        /// </summary>
        public static int GetPassLevelPoint()
        {
            return CPlayerPrefs.GetInt("pass_level_point", 10);
        }


        public static void SetXPPoint(int point)
        {
            CPlayerPrefs.SetInt("e_point", point);
        }

        public static int GetXPPoint()
        {
            return CPlayerPrefs.GetInt("e_point", 0);
        }


        public static void SetUnlockedAirlineLevel(int level)
        {
            CPlayerPrefs.SetInt("unlocked_airlineW" + GameManager.Instance.data.name, level);
        }

        public static int GetUnlockedAirlineLevel()
        {
            return CPlayerPrefs.GetInt(
                "unlocked_airlineW" + GameManager.Instance.data.name,
                0);
        }

        /// <summary>
        /// Returns true only while the current time is earlier than the time recorded under the
        /// "speed_x2" action.
        /// </summary>
        public static bool IsSpeedX2()
        {
            return CUtils.GetCurrentTime() < CUtils.GetActionTime("speed_x2");
        }

        public static void SetBuyedPlane(int num)
        {
            CPlayerPrefs.SetInt("buyed_plane", num);
        }

        public static int GetBuyedPlane()
        {
            return CPlayerPrefs.GetInt("buyed_plane", 0);
        }

        /// <summary>
        /// These tutorial flags can only be set to true here. No method in this class clears them.
        /// </summary>
        public static void SetMergedPlane()
        {
            CPlayerPrefs.SetBool("merged_plane", true);
        }

        public static bool GetMergedPlane()
        {
            return CPlayerPrefs.GetBool("merged_plane", false);
        }

        public static void SetRunnedPlane()
        {
            CPlayerPrefs.SetBool("runned_plane", true);
        }

        public static bool GetRunnedPlane()
        {
            return CPlayerPrefs.GetBool("runned_plane", false);
        }

        public static void SetReturnedPlane()
        {
            CPlayerPrefs.SetBool("returned_plane", true);
        }

        public static bool GetReturnedPlane()
        {
            return CPlayerPrefs.GetBool("returned_plane", false);
        }

        /// <summary>
        /// The guide counts as done once the returned-plane flag is set. The merged and runned
        /// flags are not checked.
        /// </summary>
        public static bool IsGuideDone()
        {
            return GetReturnedPlane();
        }
    }
}
