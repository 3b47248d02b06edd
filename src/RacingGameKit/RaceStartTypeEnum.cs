/*
 * Declares a two-value enum for the kinds of race start.
 */
namespace RacingGameKit
{
    public enum RaceStartTypeEnum
    {
        /// <summary>
        /// Normal is 0 and also the enum's default value.
        /// </summary>
        Normal,
        Movement
    }
}
