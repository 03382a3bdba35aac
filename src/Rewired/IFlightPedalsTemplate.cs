namespace Rewired {
    using Rewired.Data.Mapping;

    /// <summary>
    /// Flight Pedals Template interface.
    /// Controller templates will automatically implement these members. Controller template interfaces
    /// must expose them to allow Rewired's Player classes to use them without using reflection.
    /// </summary>
    public interface IFlightPedalsTemplate : IControllerTemplate {
        /// <summary>
        /// Left Pedal
        /// </summary>
        IControllerTemplateAxis leftPedal { get; }

        /// <summary>
        /// Right Pedal
        /// </summary>
        IControllerTemplateAxis rightPedal { get; }

        /// <summary>
        /// Slide
        /// </summary>
        IControllerTemplateAxis slide { get; }
    }
}
