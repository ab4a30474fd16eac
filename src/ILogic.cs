/*
 * One phase of the client (version check, login, hall, game). LogicManager calls start with the
 * phase's parameter when it enters the phase, update each frame while it is current, end when it
 * leaves, and destroy on shutdown.
 */
public interface ILogic
{
    void start(object param);
    void update();
    void end();
    void destroy();
}

/// <summary>
/// Per-frame step that LogicGame.frameUpdate runs once set through setFrameUpdate.
/// </summary>
public delegate void FrameUpdate();
