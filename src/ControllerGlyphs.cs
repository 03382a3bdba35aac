/*
 * Turns a Rewired action binding on a joystick into a single character drawn with a
 * device-specific glyph font. A static table pairs each hardware type GUID with a font resource
 * path and a list of element-id-to-character pairs. Init must run before lookups, because it is
 * the only place the fonts are loaded; until then a successful lookup hands back a null font.
 * GetGlyph finds the table entry for the joystick's hardware GUID and falls back to the
 * controller's first template when the hardware is not listed. It then scans that entry for the
 * element id and returns the matching character. One static list is reused on every template
 * fallback to receive element targets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Rewired;

public class ControllerGlyphs
{
    /// <summary>
    /// Pairs a controller element identifier id with the character that draws it in the owning
    /// device's font; lookups compare id against the mapped element's identifier, or against a
    /// template element id on the fallback path.
    /// </summary>
    protected struct DeviceGlyphElement
    {
        public int id;
        public char c;

        public DeviceGlyphElement(int _id, char _c)
        {
            id = _id;
            c = _c;
        }
    }

    /// <summary>
    /// One hardware type the glyph lookup recognises; font stays null until Init loads it from
    /// fontPath.
    /// </summary>
    protected class DeviceGlyph
    {
        public string deviceName = string.Empty;
        /// <summary>
        /// Compared with == against the joystick's hardwareTypeGuid, or against the first
        /// template's typeGuid when the hardware itself is not found.
        /// </summary>
        public System.Guid hardwareTypeGuid = System.Guid.Empty;
        public string fontPath = string.Empty;
        /// <summary>
        /// Filled only by Init and returned unchanged by GetGlyph, so it can be null if Init was
        /// skipped or the resource did not load as a Font.
        /// </summary>
        public Font font = null;
        /// <summary>
        /// Scanned in array order and the first matching id wins, so a duplicated id only ever
        /// yields its first character; ids need not be sorted or contiguous (id 22 sits between 13
        /// and 14 in the first shared table), and several ids may share one character.
        /// </summary>
        public DeviceGlyphElement[] glyphs;

        public DeviceGlyph(string _name, System.Guid _guid, string _font, DeviceGlyphElement[] _glyphs)
        {
            deviceName = _name;
            hardwareTypeGuid = _guid;
            fontPath = _font;
            glyphs = _glyphs;
        }
    }

    /// <summary>
    /// Shared by reference among three entries in devices, so editing it changes the glyphs of all
    /// three.
    /// </summary>
    protected static DeviceGlyphElement[] glyphsXbox = new DeviceGlyphElement[]
    {
        new DeviceGlyphElement(0, 'h'),
        new DeviceGlyphElement(1, 'h'),
        new DeviceGlyphElement(2, 'c'),
        new DeviceGlyphElement(3, 'c'),
        new DeviceGlyphElement(4, 'j'),
        new DeviceGlyphElement(5, 'v'),
        new DeviceGlyphElement(6, 'w'),
        new DeviceGlyphElement(7, 'r'),
        new DeviceGlyphElement(8, 'y'),
        new DeviceGlyphElement(9, 'i'),
        new DeviceGlyphElement(10, 'f'),
        new DeviceGlyphElement(11, 'z'),
        new DeviceGlyphElement(12, 'n'),
        new DeviceGlyphElement(13, 'l'),
        new DeviceGlyphElement(22, 'm'),
        new DeviceGlyphElement(14, 'g'),
        new DeviceGlyphElement(15, 'x'),
        new DeviceGlyphElement(16, 's'),
        new DeviceGlyphElement(17, 'a'),
        new DeviceGlyphElement(18, 'o'),
        new DeviceGlyphElement(19, 'p'),
        new DeviceGlyphElement(20, 'h'),
        new DeviceGlyphElement(21, 'c'),
    };
	
    /// <summary>
    /// Shared by reference among three entries in devices; ids 24 to 27 all map to the same
    /// character.
    /// </summary>
    protected static DeviceGlyphElement[] glyphsSwitchDual = new DeviceGlyphElement[]
    {
		new DeviceGlyphElement(0, 'q'),
		new DeviceGlyphElement(1, 'q'),
		new DeviceGlyphElement(2, 'e'),
		new DeviceGlyphElement(3, 'e'),
		new DeviceGlyphElement(4, 'B'),
		new DeviceGlyphElement(5, 'A'),
		new DeviceGlyphElement(6, 'Y'),
		new DeviceGlyphElement(7, 'X'),
		new DeviceGlyphElement(8, 'T'),
		new DeviceGlyphElement(9, 'U'),
		new DeviceGlyphElement(10, 'V'),
		new DeviceGlyphElement(11, 'G'),
		new DeviceGlyphElement(12, 'M'),
		new DeviceGlyphElement(13, 'P'),
		new DeviceGlyphElement(14, 'C'),
		new DeviceGlyphElement(15, 'H'),
		new DeviceGlyphElement(16, 'q'),
		new DeviceGlyphElement(17, 'e'),
		new DeviceGlyphElement(18, 'I'),
		new DeviceGlyphElement(19, 'L'),
		new DeviceGlyphElement(20, 'K'),
		new DeviceGlyphElement(21, 'J'),
		new DeviceGlyphElement(22, 'q'),
		new DeviceGlyphElement(23, 'e'),
		new DeviceGlyphElement(24, 'N'),
		new DeviceGlyphElement(25, 'N'),
		new DeviceGlyphElement(26, 'N'),
		new DeviceGlyphElement(27, 'N'),
	};
	
    /// <summary>
    /// Shared by two entries; a third entry using the same font has its own inline table because
    /// its ids are numbered differently, for example id 4 gives 'g' there but 'r' here.
    /// </summary>
    protected static DeviceGlyphElement[] glyphsSony = new DeviceGlyphElement[]
    {
		new DeviceGlyphElement(0, 'm'),
		new DeviceGlyphElement(1, 'm'),
		new DeviceGlyphElement(2, 'b'),
		new DeviceGlyphElement(3, 'b'),
		new DeviceGlyphElement(4, 'r'),
		new DeviceGlyphElement(5, 'w'),
		new DeviceGlyphElement(6, 'y'),
		new DeviceGlyphElement(7, 'i'),
		new DeviceGlyphElement(8, 'f'),
		new DeviceGlyphElement(9, 'g'),
		new DeviceGlyphElement(10, 'l'),
		new DeviceGlyphElement(11, 'z'),
		new DeviceGlyphElement(12, 'c'),
		new DeviceGlyphElement(13, 'j'),
		new DeviceGlyphElement(14, 'h'),
		new DeviceGlyphElement(15, 'x'),
		new DeviceGlyphElement(16, 's'),
		new DeviceGlyphElement(17, 'a'),
		new DeviceGlyphElement(18, 'o'),
		new DeviceGlyphElement(19, 'p'),
		new DeviceGlyphElement(20, 'm'),
		new DeviceGlyphElement(21, 'b'),
	};

    /// <summary>
    /// Searched linearly by GUID with the first match taken, so order only matters if two entries
    /// share a GUID; several entries point at the same fontPath and Init loads it once per entry.
    /// </summary>
    protected static DeviceGlyph[] devices = new DeviceGlyph[]
    {
        new DeviceGlyph("XBox 360", new System.Guid("d74a350e-fe8b-4e9e-bbcd-efff16d34115"), "INPUT/GlyphFonts/Xbox One", glyphsXbox),
        new DeviceGlyph("Xbox One", new System.Guid("19002688-7406-4f4a-8340-8d25335406c8"), "INPUT/GlyphFonts/Xbox One", glyphsXbox),
        new DeviceGlyph("Nintendo Joy-Con (L)", new System.Guid("3eb01142-da0e-4a86-8ae8-a15c2b1f2a04"), "INPUT/GlyphFonts/NintendoSwitch",
        new DeviceGlyphElement[]
		{
			new DeviceGlyphElement(0, 'q'),
			new DeviceGlyphElement(1, 'q'),
			new DeviceGlyphElement(2, 'K'),
			new DeviceGlyphElement(3, 'L'),
			new DeviceGlyphElement(4, 'J'),
			new DeviceGlyphElement(5, 'I'),
			new DeviceGlyphElement(6, 'N'),
			new DeviceGlyphElement(7, 'N'),
			new DeviceGlyphElement(8, 'T'),
			new DeviceGlyphElement(9, 'V'),
			new DeviceGlyphElement(10, 'C'),
			new DeviceGlyphElement(11, 'M'),
			new DeviceGlyphElement(12, 'q'),
			new DeviceGlyphElement(13, 'q'),
		}),
		        new DeviceGlyph("Nintendo Joy-Con (R)", new System.Guid("605dc720-1b38-473d-a459-67d5857aa6ea"), "INPUT/GlyphFonts/NintendoSwitch",
        new DeviceGlyphElement[]
		{
			new DeviceGlyphElement(0, 'e'),
			new DeviceGlyphElement(1, 'e'),
			new DeviceGlyphElement(2, 'A'),
			new DeviceGlyphElement(3, 'X'),
			new DeviceGlyphElement(4, 'B'),
			new DeviceGlyphElement(5, 'Y'),
			new DeviceGlyphElement(6, 'N'),
			new DeviceGlyphElement(7, 'N'),
			new DeviceGlyphElement(8, 'U'),
			new DeviceGlyphElement(9, 'G'),
			new DeviceGlyphElement(10, 'H'),
			new DeviceGlyphElement(11, 'P'),
			new DeviceGlyphElement(12, 'e'),
			new DeviceGlyphElement(13, 'e'),
		}),
		new DeviceGlyph("Nintendo Joy-Con (Dual)", new System.Guid("521b808c-0248-4526-bc10-f1d16ee76bf1"), "INPUT/GlyphFonts/NintendoSwitch", glyphsSwitchDual),
		new DeviceGlyph("Nintendo Joy-Con (Handheld)", new System.Guid("1fbdd13b-0795-4173-8a95-a2a75de9d204"), "INPUT/GlyphFonts/NintendoSwitch", glyphsSwitchDual),
        new DeviceGlyph("Nintendo Switch Pro Controller", new System.Guid("7bf3154b-9db8-4d52-950f-cd0eed8a5819"), "INPUT/GlyphFonts/NintendoSwitch", glyphsSwitchDual),

        new DeviceGlyph("Sony DualShock 2", new System.Guid("c3ad3cad-c7cf-4ca8-8c2e-e3df8d9960bb"), "INPUT/GlyphFonts/Play Station 4", glyphsSony),
        new DeviceGlyph("Sony DualShock 3", new System.Guid("71dfe6c8-9e81-428f-a58e-c7e664b7fbed"), "INPUT/GlyphFonts/Play Station 4", glyphsSony),
        new DeviceGlyph("Steam Controller (non-native)", new System.Guid("2694f4b9-9d84-4f55-9ee8-78fbba744b7d"), "INPUT/GlyphFonts/Xbox One", glyphsXbox),
        new DeviceGlyph("Sony DualShock 4", new System.Guid("cd9718bf-a87a-44bc-8716-60a0def28a9f"), "INPUT/GlyphFonts/Play Station 4",
        new DeviceGlyphElement[]
		{
			new DeviceGlyphElement(0, 'm'),
			new DeviceGlyphElement(1, 'm'),
			new DeviceGlyphElement(2, 'b'),
			new DeviceGlyphElement(3, 'b'),
			new DeviceGlyphElement(6, 'r'),
			new DeviceGlyphElement(7, 'w'),
			new DeviceGlyphElement(8, 'y'),
			new DeviceGlyphElement(9, 'i'),
			new DeviceGlyphElement(10, 'f'),
			new DeviceGlyphElement(4, 'g'),
			new DeviceGlyphElement(11, 'l'),
			new DeviceGlyphElement(5, 'z'),
			new DeviceGlyphElement(12, 'c'),
			new DeviceGlyphElement(13, 'j'),
			new DeviceGlyphElement(14, 'k'),
			new DeviceGlyphElement(15, 'k'),
			new DeviceGlyphElement(16, 'h'),
			new DeviceGlyphElement(17, 'x'),
			new DeviceGlyphElement(18, 's'),
			new DeviceGlyphElement(19, 'a'),
			new DeviceGlyphElement(20, 'o'),
			new DeviceGlyphElement(21, 'p'),
			new DeviceGlyphElement(22, 'm'),
			new DeviceGlyphElement(23, 'b'),
		}),
        new DeviceGlyph("Standardized Gamepad (for platform-specific standardized layouts)", new System.Guid("04c23ab3-2b99-4404-a5c4-f0df7e62938f"), "INPUT/GlyphFonts/Xbox One",
        new DeviceGlyphElement[]
		{
			new DeviceGlyphElement(0, 'h'),
			new DeviceGlyphElement(1, 'h'),
			new DeviceGlyphElement(2, 'c'),
			new DeviceGlyphElement(3, 'c'),
			new DeviceGlyphElement(4, 'w'),
			new DeviceGlyphElement(5, 'r'),
			new DeviceGlyphElement(6, 'y'),
			new DeviceGlyphElement(7, 'i'),
			new DeviceGlyphElement(8, 'f'),
			new DeviceGlyphElement(9, 'j'),
			new DeviceGlyphElement(10, 'z'),
			new DeviceGlyphElement(11, 'v'),
			new DeviceGlyphElement(12, 'n'),
			new DeviceGlyphElement(13, 'l'),
			new DeviceGlyphElement(14, 'n'),
			new DeviceGlyphElement(15, 'g'),
			new DeviceGlyphElement(16, 'x'),
			new DeviceGlyphElement(17, 's'),
			new DeviceGlyphElement(18, 'a'),
			new DeviceGlyphElement(19, 'o'),
			new DeviceGlyphElement(20, 'p'),
			new DeviceGlyphElement(21, 'h'),
			new DeviceGlyphElement(22, 'c'),
		}),
        new DeviceGlyph("Gamepad Template", new System.Guid("83b427e4-086f-47f3-bb06-be266abd1ca5"), "INPUT/GlyphFonts/Xbox One",
        new DeviceGlyphElement[]
		{
			new DeviceGlyphElement(0, 'h'),
			new DeviceGlyphElement(1, 'h'),
			new DeviceGlyphElement(2, 'c'),
			new DeviceGlyphElement(3, 'c'),
			new DeviceGlyphElement(4, 'w'),
			new DeviceGlyphElement(5, 'r'),
			new DeviceGlyphElement(6, 'A'),
			new DeviceGlyphElement(7, 'y'),
			new DeviceGlyphElement(8, 'i'),
			new DeviceGlyphElement(9, 'A'),
			new DeviceGlyphElement(10, 'f'),
			new DeviceGlyphElement(11, 'j'),
			new DeviceGlyphElement(12, 'z'),
			new DeviceGlyphElement(13, 'v'),
			new DeviceGlyphElement(14, 'n'),
			new DeviceGlyphElement(15, 'l'),
			new DeviceGlyphElement(16, 'n'),
			new DeviceGlyphElement(17, 'g'),
			new DeviceGlyphElement(18, 'x'),
			new DeviceGlyphElement(19, 's'),
			new DeviceGlyphElement(20, 'a'),
			new DeviceGlyphElement(21, 'o'),
			new DeviceGlyphElement(22, 'p'),
			new DeviceGlyphElement(23, 'h'),
			new DeviceGlyphElement(24, 'c'),
			new DeviceGlyphElement(25, 'd'),
		})
    };

    /// <summary>
    /// Receives element targets from the template fallback; only index 0 is read after each call,
    /// and the list is shared by every call to GetGlyph.
    /// </summary>
    private static List<ControllerTemplateElementTarget> _tempTemplateElementTargets = new List<ControllerTemplateElementTarget>();

    /// <summary>
    /// Fills every device's font, using an as-cast so a missing or non-Font resource leaves that
    /// font null instead of throwing; calling it again simply reloads all entries.
    /// </summary>
    public static void Init()
    {
        for (int i = 0; i < devices.Length; i++)
            devices[i].font = Resources.Load(devices[i].fontPath) as Font;
    }

    /// <summary>
    /// Returns true only when a character is found; both out values are set up front, so on false
    /// the caller always sees a null font and empty text, and on true text holds exactly one
    /// character.
    /// </summary>
    public static bool GetGlyph(ActionElementMap elem, out Font font, out string text)
    {
        font = null;
        text = string.Empty;

        // Only joystick-type controllers are handled; a null controller or any other controller
        // type yields false.
        if (elem.controllerMap.controller == null) return false;
        if (elem.controllerMap.controller.type != ControllerType.Joystick) return false;

        System.Guid typeGuid = (elem.controllerMap.controller as Joystick).hardwareTypeGuid;
        // Starts as the hardware element id; the template fallback below replaces it with the
        // template's own element id.
        int elementidentifierid = elem.elementIdentifierId;
        // Stays -1 when no table entry matches, which is what the fallback and the final check
        // test for.
        int deviceindex = -1;
        for (int i = 0; i < devices.Length; i++)
        {
            if (devices[i].hardwareTypeGuid == typeGuid)
            {
                deviceindex = i;
                break;
            }
        }
        // Use the first template if we don't know this specific hardware.
        if (deviceindex < 0 && elem.controllerMap.controller.templateCount > 0 &&
            elem.controllerMap.controller.Templates != null)
        {
            // Only the first template is consulted, even when the controller reports several.
            IControllerTemplate template = elem.controllerMap.controller.Templates[0];
            // The return value is the number of targets written; zero means this element has no
            // counterpart in the template, so there is nothing to draw.
            int templateSlots = template.GetElementTargets(elem, _tempTemplateElementTargets);
            if (templateSlots == 0)
                return false;
            // From here the glyph scan compares template element ids, so whichever entry matches
            // template.typeGuid must list ids in the template's numbering rather than the
            // hardware's.
            elementidentifierid = _tempTemplateElementTargets[0].element.id;
            // Same linear search as above, but keyed on the template's type GUID instead of the
            // hardware GUID.
            for (int i = 0; i < devices.Length; i++)
            {
                if (devices[i].hardwareTypeGuid == template.typeGuid)
                {
                    deviceindex = i;
                    break;
                }
            }
        }
        // Reached when neither the hardware GUID nor the first template's GUID appears in devices.
        if (deviceindex < 0)
            return false;

        DeviceGlyph device = devices[deviceindex];
        // First match wins; for example, with the first shared table, element id 22 is found at
        // position 14 and gives 'm'.
        for (int i = 0; i<device.glyphs.Length; i++)
        {
            if (device.glyphs[i].id == elementidentifierid)
            {
                font = device.font;
                // Appending to the empty string produces a one-character string.
                text += device.glyphs[i].c;
                return true;
            }
        }

        // The device is known, but this element id has no entry in its table.
        return false;
    }
}
