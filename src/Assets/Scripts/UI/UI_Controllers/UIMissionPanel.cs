/*
 * Shows the current daily mission's name, description, progress, target and reward, and colours
 * the progress text and star by completion. Awake subscribes to mission events. The name handler
 * and the completion handler each unsubscribe after their first call, so later values come from
 * Show, which reads the mission controller directly each time.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DraraLix.Core {
    public class UIMissionPanel : UIPanel {

        [SerializeField]
        private Text missionNameField;
        [SerializeField]
        private Text missionDescriptionField;
        [SerializeField]
        private Text currentProgressField;
        [SerializeField]
        private Text maxProgressField;
        [SerializeField]
        private Text missionRewardField;
        [SerializeField]
        private Image missionStar;

        [SerializeField]
        private Color textCompletedColor = Color.white;
        [SerializeField]
        private Color textNotCompletedColor = Color.white;

        [SerializeField]
        private Color starCompletedColor = Color.white;
        [SerializeField]
        private Color starNotCompletedColor = Color.white;

        protected override void Awake() {
            base.Awake();

            // New-mission and selected-mission events both reuse SetupMissionForUI, which removes
            // both subscriptions on its first run.
            EventContainer.Instance.OnNewDailyMission += SetupMissionForUI;
            EventContainer.Instance.OnDailyMissionSelected += SetupMissionForUI;
            EventContainer.Instance.OnDailyMissionCompleted += DailyMissionCompleted;
        }

        public override void Show() {
            base.Show();

            SetCurrentProgress(DailyMissionController.Instance.GetCurrentProgress());
            SetMaxProgress(DailyMissionController.Instance.GetMissionCompletionAmount());
            SetCurrentProgressColor(DailyMissionController.Instance.IsDailyMissionCompleted(), DailyMissionController.Instance.IsSessionMission());
            SetMissionReward(DailyMissionController.Instance.GetMissionReward());

            // A completed mission shows the target as its progress, so it reads for example 10/10,
            // with the star in its completed colour.
            if(DailyMissionController.Instance.IsDailyMissionCompleted()) {
                SetMissionComplete(true);
                SetCurrentProgress(DailyMissionController.Instance.GetMissionCompletionAmount());
                SetCurrentProgressColor(true, DailyMissionController.Instance.IsSessionMission());
            }

            missionNameField.text = LocalizationController.Instance.GetLocalizedValue(DailyMissionController.Instance.GetCurrentMission().LocalizedNameKey);
            missionDescriptionField.text = LocalizationController.Instance.GetLocalizedValue(DailyMissionController.Instance.GetCurrentMission().LocalizedDescriptionKey);
        }

        private void DailyMissionCompleted(DailyMission obj) {
            SetMissionComplete(true);
            // Only the first completion event is handled here; after that, Show sets the star from
            // the controller.
            EventContainer.Instance.OnDailyMissionCompleted -= DailyMissionCompleted;
        }

        public void SetupMissionForUI(DailyMission mission) {
            missionNameField.text = LocalizationController.Instance.GetLocalizedValue(mission.LocalizedNameKey);
            missionDescriptionField.text = LocalizationController.Instance.GetLocalizedValue(mission.LocalizedDescriptionKey);

            EventContainer.Instance.OnNewDailyMission -= SetupMissionForUI;
            EventContainer.Instance.OnDailyMissionSelected -= SetupMissionForUI;
        }

        public void SetMissionComplete(bool value) {
            missionStar.color = value ? starCompletedColor : starNotCompletedColor;
        }

        private void SetCurrentProgress(int value) {
            currentProgressField.text = value.ToString();
        }

        private void SetMaxProgress(int value) {
            maxProgressField.text = value.ToString();
        }

        private void SetCurrentProgressColor(bool completed, bool sessionMission) {
            // Only session missions use the unfinished text colour, for example 3/10 still open.
            // Other missions always use the completed text colour, while the star still follows
            // completion.
            if(sessionMission) {
                currentProgressField.color = completed ? textCompletedColor : textNotCompletedColor;
            } else {
                currentProgressField.color = textCompletedColor;
            }
            SetMissionComplete(completed);
        }

        private void SetMissionReward(int amount) {
            missionRewardField.text = amount.ToString();
        }
    }
}
