/*
 * Integrator contract that advances one DBody by a Fix32 step, with forces and velocities handled
 * in separate calls.
 */
using FMath;

public interface IIntegrator
{
	void IntegrateForces(DBody body, Fix32 delta);

	void IntegrateVelocities(DBody body, Fix32 delta);
}
