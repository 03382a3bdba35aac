// Stand-in for Rewired (input library): controller templates, the common layouts (gamepad, flight
// pedals, ...) that a controller of a known type can be read through. The setup knows no template
// (Controller.Templates is empty); these are the shapes that the game's own template interface
// (src/Rewired/IFlightPedalsTemplate.cs) and its glyph lookup (ControllerGlyphs) are written against.
using System;
using System.Collections.Generic;

namespace Rewired
{
    public interface IControllerTemplate
    {
        Guid typeGuid { get; }

        /// Fills results with the template elements that the element map's element stands for; returns their count.
        int GetElementTargets(ActionElementMap actionElementMap, IList<ControllerTemplateElementTarget> results);
    }

    public interface IControllerTemplateElement
    {
        int id { get; }
    }

    public interface IControllerTemplateAxis : IControllerTemplateElement { }

    public struct ControllerTemplateElementTarget
    {
        public IControllerTemplateElement element { get; }
    }
}
