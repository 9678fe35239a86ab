/*
 * Runs an array of steps in order, each with an optional start action, per-update action and
 * finish check. Start resets to the first step and runs its start action. Each Update runs the
 * step's update action, adds the elapsed time, and moves on when FinishCheck returns true, or when
 * time passes StepLengthMS if there is no check. Once the last step finishes, Update does nothing.
 */
using System;

namespace PixelEngine
{
    public class SequenceStep
    {
        /// <summary>
        /// With no FinishCheck and this default of zero, the step ends on its first Update with
        /// positive elapsed time.
        /// </summary>
        private float stepLengthMS = 0;
        private Action startAction;
        private FinishCheck finishCheck;
        private UpdateAction updateAction;

        public Action StartAction { get { return startAction; } set { startAction = value; } }
        public float StepLengthMS { get { return stepLengthMS; } set { stepLengthMS = value; } }
        public FinishCheck FinishCheck { get { return finishCheck; } set { finishCheck = value; } }
        public UpdateAction UpdateAction { get { return updateAction; } set { updateAction = value; } }
    }

    public class ScriptedSequence
    {
        private float stepMS = 0;
        private int currentStep = 0;
        private SequenceStep[] steps;

        public SequenceStep[] Steps { get { return steps; } set { steps = value; } }
        public float StepMS { get { return stepMS; } }

        public virtual void Start()
        {
            // Steps must hold at least one step, since StartStep indexes it straight away.
            this.currentStep = 0;
            this.StartStep();
        }

        public void StartStep()
        {
            this.stepMS = 0;
            if (this.steps[this.currentStep].StartAction != null) this.steps[this.currentStep].StartAction();
        }

        public void Update(float msElapsed)
        {
            // The index equals the length only after the last step has finished, which stops
            // indexing past the end.
            if (this.currentStep == this.steps.Length) return;
            if (this.steps[this.currentStep].UpdateAction != null) this.steps[this.currentStep].UpdateAction(msElapsed);
            this.stepMS += msElapsed;
            bool finished = false;
            if (this.steps[this.currentStep].FinishCheck != null)
            {
                finished = this.steps[this.currentStep].FinishCheck(this);
            }
            else
            {
                // The comparison is strict: with a length of 100 and 50 ms frames, stepMS reaches
                // 100 after two frames without finishing and 150 on the third, which ends the
                // step.
                finished = this.stepMS > this.steps[this.currentStep].StepLengthMS;
            }
            if (finished)
            {
                this.currentStep++;
                // The next step starts in the same Update that finished the previous one, with its
                // stepMS reset to zero.
                if (this.currentStep < this.steps.Length) this.StartStep();
            }
        }
    }
}
