// Stand-in for the Pangle SDK's AdSlot and its Builder (the ad SDK is not available here).
namespace ByteDance.Union
{
    public class AdSlot
    {
        internal string codeId;
        internal bool supportDeepLink;
        internal int imageWidth;
        internal int imageHeight;
        internal string rewardName;
        internal int rewardAmount;
        internal string userId;
        internal string mediaExtra;
        internal AdOrientation orientation;

        public class Builder
        {
            readonly AdSlot slot = new AdSlot();

            public Builder SetCodeId(string codeId)
            {
                slot.codeId = codeId;
                return this;
            }

            public Builder SetSupportDeepLink(bool support)
            {
                slot.supportDeepLink = support;
                return this;
            }

            public Builder SetImageAcceptedSize(int width, int height)
            {
                slot.imageWidth = width;
                slot.imageHeight = height;
                return this;
            }

            public Builder SetRewardName(string name)
            {
                slot.rewardName = name;
                return this;
            }

            public Builder SetRewardAmount(int amount)
            {
                slot.rewardAmount = amount;
                return this;
            }

            public Builder SetUserID(string id)
            {
                slot.userId = id;
                return this;
            }

            public Builder SetMediaExtra(string extra)
            {
                slot.mediaExtra = extra;
                return this;
            }

            public Builder SetOrientation(AdOrientation orientation)
            {
                slot.orientation = orientation;
                return this;
            }

            public AdSlot Build()
            {
                return slot;
            }
        }
    }
}
