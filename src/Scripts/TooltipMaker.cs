/*
 * Shows a tooltip panel and fills its label with rules text for the current conditions held in a
 * MainContainer. EnableTooltip takes a category id: 0 temperature, 1 visibility, 2 wind, 3
 * precipitation, 4 special event. It activates the panel first, then picks one message by
 * comparing the matching container field against fixed thresholds or integer codes. DisableTooltip
 * hides the panel again. The strings use the <b> and <color> rich-text tags of Unity UI Text, so
 * the label needs rich text enabled for them to show as formatting rather than literal tags.
 */
using UnityEngine;
using UnityEngine.UI;

public class TooltipMaker : MonoBehaviour
{
    /// <summary>
    /// Label inside the tooltip panel; each branch below replaces its whole content.
    /// </summary>
    public Text text;
    /// <summary>
    /// Source of the temperature, visibility, wind, precipitation and event values the branches
    /// test.
    /// </summary>
    public MainContainer container;
    /// <summary>
    /// Panel object toggled on and off; the label above is expected to sit inside it.
    /// </summary>
    public GameObject tooltip;
    /// <summary>
    /// The message depends only on the id and on the container's values at the moment of the call.
    /// A later change to those values does not refresh a tooltip that is already open; it needs
    /// another call.
    /// </summary>
    public void EnableTooltip(int id)
    {
        // The panel is turned on before the switch so every branch shows it. Event code 0 below is
        // the one path that turns it off again.
        tooltip.SetActive(true);
        switch (id)
        {
            // Temperature: the tests use the day's minimum and maximum, not a single current
            // reading.
            case 0:
                // Cold tests the daily maximum and Hot tests the daily minimum, so the whole day
                // must sit at one extreme. Examples: min -3, max 4 gives Cold; min 25, max 33
                // gives Hot; min 18, max 30 gives Normal because the minimum is below 25. When min
                // is at most max, both tests cannot hold together, and Cold would win anyway
                // because it is checked first.
                if (container.temperatureMax <= 4)
                {
                    // Chosen when the day's maximum is 4 or lower. The saves and damage it
                    // describes are text only; nothing in this method rolls or applies them.
                    text.text = "<b><color=#6ededcff>Cold</color></b>: An unprotected character in cold weather must make a Constitution save each hour (DC 15, + 1 per previous check) or take 1d6 points of nonlethal damage.\n\nA character who has the Survival skill may receive a bonus on her saving throw and may be able to apply this bonus to other characters as well.\n\nA character who takes any nonlethal damage from cold or exposure is beset by frostbite or hypothermia (treat her as fatigued). These penalties end when the character recovers the nonlethal damage she took from the cold and exposure.\n\nNonlethal damage from cold or exposure cannot be recovered until the character gets out of the cold and warms up again. Once a character is rendered unconscious through the accumulation of nonlethal damage, the cold and exposure begins to deal lethal damage at the same rate.";              
                }
                else if (container.temperatureMin >= 25)
                {
                    // Chosen only when even the day's minimum reaches 25. The doubled water demand
                    // is only displayed here; this method changes no water value.
                    text.text = "<b><color=#d95e1eff>Hot</color></b>: Water demand for characters is doubled. A character in very hot conditions must make a Constitution saving throw each hour (DC 15, + 1 for each previous check) or take 1d4 points of nonlethal damage.\n\nCharacters wearing heavy clothing or armor of any sort take a - 4 penalty on their saves. A character with the Survival skill may receive a bonus on her saving throw and may be able to apply this bonus to other characters as well.\n\nA character who takes any nonlethal damage from heat exposure now suffers from heatstroke and is fatigued.These penalties end when the character recovers the nonlethal damage she took from the heat.\n\nNonlethal damage from heat exposure cannot be recovered until the character gets cooled off(reaches shade, survives until nightfall, gets doused in water, is targeted by endure elements, and so forth). Once rendered unconscious through the accumulation of nonlethal damage, the character begins to take lethal damage at the same rate.";
                }
                else
                {
                    // Covers every day that neither extreme catches, including wide swings such as
                    // min 2, max 28.
                    text.text = "<b>Normal</b>: Normal temperature has no game effects.";
                }
                
                break;
            case 1:
                // Visibility falls into unit-wide bands, each including its lower bound: below 1,
                // 1 to under 2, 2 to under 3, 3 to under 4, and 4 to 5 with 5 included. Examples:
                // 2.0 gives Normal, 3.99 gives Good, 4.0 gives Very good.
                if(container.visibility < 1)
                {
                    // The lowest band limits sight to 10 feet; the next band widens the limit to
                    // 20 feet.
                    text.text = "<b>Very bad</b>: All sight, including darkvision, is obsucred beyond 10 feet. Creatures 10 feet away have concealment (attacks by or against them have a 20% miss chance).";
                }
                else if(container.visibility >= 1 && container.visibility < 2)
                {
                    text.text = "<b>Bad</b>: All sight, including darkvision, is obsucred beyond 20 feet. Creatures 20 feet away have concealment (attacks by or against them have a 20% miss chance).";
                }
                else if (container.visibility >= 2 && container.visibility < 3)
                {
                    // The middle band, from 2 up to but not including 3, is the only one with no
                    // effect.
                    text.text = "<b>Normal</b>: Normal visibility has no game effect.";
                }
                else if (container.visibility >= 3 && container.visibility < 4)
                {
                    // Good and Very good mirror Bad and Very bad, adding 10 or 20 feet to sight
                    // instead of cutting it to that distance.
                    text.text = "<b>Good</b>: All sight, including darkvision, is extended by 10 feet.";
                }
                else if (container.visibility >= 4 && container.visibility <= 5)
                {
                    text.text = "<b>Very good</b>: All sight, including darkvision, is extended by 20 feet.";
                }
                break;
            case 2:
                // Wind bands are below 16, 16 to 32, 32 to 48, 48 to 80, 80 to 120, and 120 or
                // more, each lower bound inclusive, so every number lands in exactly one band.
                // Examples: windSpeed 48 gives Severe, not Strong; 119.9 gives Windstorm; 120
                // gives Hurricane-Force.
                if (container.windSpeed < 16)
                {
                    text.text = "<b>Light Wind</b>: A gentle breeze, having little or no game effects.";
                }
                else if (container.windSpeed >= 16 && container.windSpeed < 32)
                {
                    // Moderate is the first band whose text affects flames, and only small
                    // unprotected ones, with a 50% chance.
                    text.text = "<b>Moderate Wind</b>: A steady wind with a 50% chance of extinguishing small, unprotected flames, such as candles.";
                }
                else if (container.windSpeed >= 32 && container.windSpeed < 48)
                {
                    // From Strong upward the penalties to ranged attacks and Listen checks rise
                    // band by band: -2 here, -4 for Severe, then impossible or -8 for the top two.
                    text.text = "<b>Strong Wind</b>: Gusts that automatically extinguish unprotected flames (candles, torches, and the like). Such gusts impose a -2 penalty on ranged attack rolls and on Listen checks.";
                }
                else if (container.windSpeed >= 48 && container.windSpeed < 80)
                {
                    text.text = "<b>Severe Wind</b>: In addition to automatically extinguishing any unprotected flames, winds of this magnitude cause protected flames (such as those of lanterns) to dance wildly and have a 50% chance of extinguishing these lights. Ranged weapon attacks and Listen checks are at a -4 penalty. This is the velocity of wind produced by a gust of wind spell.";
                }
                else if (container.windSpeed >= 80 && container.windSpeed < 120)
                {
                    text.text = "<b>Windstorm</b>: Powerful enough to bring down branches if not whole trees, windstorms automatically extinguish unprotected flames and have a 75% chance of blowing out protected flames, such as those of lanterns. Ranged weapon attacks are impossible, and even siege weapons have a -4 penalty on attack rolls. Listen checks are at a -8 penalty due to the howling of the wind.";
                }
                else if (container.windSpeed >= 120)
                {
                    text.text = "<b>Hurricane-Force Wind</b>: All flames are extinguished. Ranged attacks are impossible (except with siege weapons, which have a -8 penalty on attack rolls). Listen checks are impossible: All characters can hear is the roaring of the wind. Hurricane-force winds often fell trees. ";
                }
                break;
            case 3:
                // fall is an integer precipitation code: 0 clear, 1 rain, 2 heavy rain, 3 snow, 4
                // blizzard, 5 hail, 6 sleet, 7 thunderstorm. The message is chosen by number
                // alone, so any code that sets fall must use the same numbering.
                switch (container.fall)
                {
                    case 0:
                        text.text = "<b>Clear</b>: Clear weather has no game effects.";
                        break;
                    case 1:
                        // Rain and Thunderstorm (code 7) share the same flame and ranged-attack
                        // effects; Thunderstorm adds the lightning hazard.
                        text.text = "<b>Rain</b>: Automatically extinguishes unprotected flames (candles, torches, and the like), causes protected flames (such as those of lanterns) to have a 50% chance of extinguishing and imposes a -2 penalty on ranged attack rolls and on Listen checks.";
                        break;
                    case 2:
                        text.text = "<b>Heavy Rain</b>: Automatically extinguishes any unprotected flames, causes protected flames (such as those of lanterns) to have a 75% chance of extinguishing. Ranged weapon attacks and Listen checks are at a -4 penalty.";
                        break;
                    case 3:
                        // Snow costs 2 squares of movement to enter a covered square; Blizzard
                        // (code 4) raises this to 4.
                        text.text = "<b>Snow</b>: Automatically extinguishes unprotected flames (candles, torches, and the like) and imposes a -2 penalty on ranged attack rolls and on Listen checks. It costs 2 squares of movement to enter a snow-covered square";
                        break;
                    case 4:
                        text.text = "<b>Blizzard</b>: Automatically extinguishes any unprotected flames, causes protected flames (such as those of lanterns) to have a 75% chance of extinguishing. Ranged weapon attacks and Listen checks are at a -4 penalty. It costs 4 squares of movement to enter a square covered with heavy snow.";
                        break;
                    case 5:
                        // Hail, unlike the other codes, names no flame effect, only the Listen
                        // penalty, possible damage and movement cost.
                        text.text = "<b>Hail</b>:  The sound of falling hail makes Listen checks more difficult (-4 penalty). Sometimes hail can become large enough to deal 1 point of lethal damage to anything in the open. Once on the ground, it costs 2 squares of movement to enter a hail-covered square";
                        break;
                    case 6:
                        text.text = "<b>Sleet</b>: Essentially frozen rain, it automatically extinguishes unprotected flames (candles, torches, and the like), causes protected flames (such as those of lanterns) to have a 75% chance of extinguishing and imposes a -2 penalty on ranged attack rolls and on Listen checks. It costs 2 squares of movement to enter a sleet-covered square";
                        break;
                    case 7:
                        text.text = "<b>Thunderstorm</b>: Automatically extinguishes unprotected flames (candles, torches, and the like), causes protected flames (such as those of lanterns) to have a 50% chance of extinguishing and imposes a -2 penalty on ranged attack rolls and on Listen checks. Thunderstorms are accompanied by lightning that can pose a hazard to characters without proper shelter (especially those in metal armor). As a rule of thumb, assume one bolt per minute for a 1-hour period at the center of the storm. Each bolt causes electricity damage equal to 1d10 eight-sided dice.";
                        break;
                }
                break;
            case 4:
                // randomEvents is an integer code: 0 means no event and 1 to 12 each name one
                // event. The color tag in each string only tints the event's title.
                switch (container.randomEvents)
                {
                    case 0:
                        // With no event, the panel just activated above is hidden again and the
                        // label keeps its previous text, so a call with id 4 leaves nothing
                        // visible.
                        tooltip.SetActive(false);
                        break;
                    case 1:
                        // Codes 1 to 3 are the three eclipse variants: moon, partial sun and full
                        // sun.
                        text.text = "<b><color=#b21c1cff>Moon Eclipse</color></b>: At night, the moon takes the bloody red color. People treat it is a dark omen or a punishment from gods.";
                        break;
                    case 2:
                        text.text = "<b><color=#9c9b5bff>Partial Sun Eclipse</color></b>: Moon partially eclipses the sun, making everything darker. People treat it is a dark omen or a punishment from gods.";
                        break;
                    case 3:
                        text.text = "<b><color=#3f3f35ff>Full Sun Eclipse</color></b>: Moon fully eclipses the sun, making everything dark. People treat it is a dark omen or a punishment from gods.";
                        break;
                    case 4:
                        // Codes 4 and 7 to 9 carry damage or saving-throw rules; 5, 6 and 10 are
                        // descriptive only.
                        text.text = "<b><color=#b94729ff>Meteor Shower</color></b>: Blazing orbs of fire plummet to the ground. Each creature in a 20-foot-radius Sphere centered on each point must make a Dexterity saving throw. The Sphere spreads around corners. A creature takes 6d6 fire damage and 6d6 bludgeoning damage on a failed save, or half as much damage on a successful one.";
                        break;
                    case 5:
                        text.text = "<b><color=#29b97bff>Frog Rain</color></b>: Frogs start to rain from the sky, survivng the fall. They wander around for a day, and then mysteriously disappear.";
                        break;
                    case 6:
                        text.text = "<b><color=#40b59cff>Flood</color></b>: Water flows from rivers and floods the nearby area.";
                        break;
                    case 7:
                        text.text = "<b><color=#b2b2b2ff>Tornado</color></b>: All flames are extinguished. All ranged attacks are impossible (even with siege weapons), as are Listen checks. Instead of being blown away, characters in close proximity to a tornado who fail their Constitution saves are sucked toward the tornado. Those who come in contact with the actual funnel cloud are picked up and whirled around for 1d10 rounds, taking 6d6 points of damage per round, before being violently expelled (falling damage may apply). Funnel moves forward at an average of 30 mph (48 km/h) (roughly 250 feet (76 meters) per round). A tornado uproots trees, destroys buildings, and causes other similar forms of major destruction. ";
                        break;
                    case 8:
                        // The \n\n sequences split the Fissures and Structures paragraphs inside
                        // the single label.
                        text.text = "<b><color=#725733ff>Earthquake</color></b>: Seismic disturbance is created at a point on the ground. For 1 minute, an intense tremor rips through the ground in a 100-foot-radius circle centered on that point and shakes creatures and structures in contact with the ground in that area. The ground in the area becomes difficult terrain. Each creature on the ground that is concentrating must make a Constitution saving throw. On a failed save, the creature’s concentration is broken. Each creature on the ground in the area must make a Dexterity saving throw. On a failed save, the creature is knocked prone. Earthquake can have additional effects depending on the terrain in the area, as determined by the GM.\n\nFissures. Fissures open throughout the area. A total of 1d6 such fissures open in locations chosen by the GM. Each is 1d10 × 10 feet deep, 10 feet wide, and extends from one edge of the spell’s area to the opposite side. A creature standing on a spot where a fissure opens must succeed on a Dexterity saving throw or fall in. A creature that successfully saves moves with the fissure’s edge as it opens. A fissure that opens beneath a structure causes it to automatically collapse(see below).\n\nStructures. The tremor deals 50 bludgeoning damage to any structure in contact with the ground in the area every 6 seconds until the earthquake ends. If a structure drops to 0 hit points, it collapses and potentially damages nearby creatures. A creature within half the distance of a structure’s height must make a Dexterity saving throw. On a failed save, the creature takes 5d6 bludgeoning damage, is knocked prone, and is buried in the rubble, requiring a DC 20 Strength(Athletics) check as an action to escape. The GM can adjust the DC higher or lower, depending on the nature of the rubble. On a successful save, the creature takes half as much damage and doesn’t fall prone or become buried. ";
                        break;
                    case 9:
                        text.text = "<b><color=#3dc6d1ff>Tsunami</color></b>: A wall of water comes from nearby ocean. It isWhen the wall comes, each creature within its area must make a Constitution saving throw. On a failed save, a creature takes 6d10 bludgeoning damage, or half as much damage on a successful save.Every 6 seconds after the wall appears, the wall, along with any creatures in it, moves 50 feet away. Any Huge or smaller creature inside the wall or whose space the wall enters when it moves must succeed on a Constitution saving throw or take 5d10 bludgeoning damage. A creature caught in the wall can move by swimming. Because of the force of the wave, though, the creature must make a successful DC 18 Strength(Athletics) check against to move at all. If it fails the check, it can't move. A creature that moves out of the area falls to the ground. ";
                        break;
                    case 10:
                        text.text = "<b><color=#44de90ff>Aurora</color></b>: Beautiful lights appear in the sky at night. People treat it as a good omen and the sign of pleasing the gods.";
                        break;
                    case 11:
                        // Codes 11 and 12 are the two events whose text calls for a save or
                        // further rules; neither changes container state here.
                        text.text = "<b><color=#f86464ff>Crimson Fog</color></b>: These dread fogs drift from distant and bloody battlefields, bringing with them terrible visions of death and madness. Creatures within the fog must succeed on a DC 8 Wisdom save once every minute or act randomly as described by DM.";
                        break;

                    case 12:
                        text.text = "<b><color=#bf93d7ff>Ethereal Wind</color></b>: Strange winds from Ethereal Plane blow in the Material Plane. Treat this occurence as a Psychic Wind (DMG, page 47).";
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Hides the panel without clearing the label. The old text stays until the next EnableTooltip
    /// call replaces it.
    /// </summary>
    public void DisableTooltip()
    {
        tooltip.SetActive(false);
    }
}
