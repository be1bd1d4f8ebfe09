/*
 * Unit tests for standalone helpers: the running-time split, ranges and decimal places read from a
 * validation XML file copied next to the tests, copying properties between types, and XML save and
 * load of radar channel parameters. Each test calls the helper directly, without the UI or the
 * network.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Service.IOUtil;
using SimEntity;
using Util;
using Xunit;

namespace SimUI.Tests
{
    public class FoundationTests
    {
        [Fact]
        public void RunningTimeSplitsIntoHoursMinutesSeconds()
        {
            // 3725.5 = 3600 + 2 × 60 + 5.5, so the expected result is 1 h, 2 min, 5.5 s.
            TimeConvertOperation.getDate(Convert.ToString(3725.5f));

            Assert.Equal(1, TimeConvertOperation.Hours);
            Assert.Equal(2, TimeConvertOperation.Minutes);
            // Compared to 3 decimal places.
            Assert.Equal(5.5, TimeConvertOperation.Seconds, 3);
        }

        [Fact]
        public void ValidationRangesAndDecimalPlacesComeFromTheShippedFile()
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "DataValidateFiles");
            DataValidator validator = new DataValidator();
            // The second path does not exist; the results below are expected to come from the
            // first file anyway.
            validator.InitialArray(new List<string> { Path.Combine(folder, "面目标参数.xml"), Path.Combine(folder, "不存在.xml") });

            DataValidateElement power = Assert.Single(validator.SearchElement("txtPowerOutput", 0));
            Assert.Equal(-90, power.Min);
            Assert.Equal(10, power.Max);
            Assert.True(power.IncludeMin && power.IncludeMax);
            Assert.Empty(validator.SearchElement("txtPowerOutput", 1));
            Assert.Empty(validator.SearchElement("txtTimeStart", 0));

            // The decimal places of Step are expected to be 1; 1 gives 0 and 0.01 gives 2.
            Assert.Equal(1, validator.GetDecimalPlaces(power.Step));
            Assert.Equal(0, validator.GetDecimalPlaces(1));
            Assert.Equal(2, validator.GetDecimalPlaces(0.01));
        }

        private class Source { public int Count { get; set; } public string Name { get; set; } }
        /// <summary>
        /// SameShape matches Source in property count and types but has a different name for its
        /// string property; OtherShape has fewer properties.
        /// </summary>
        private class SameShape { public int Count { get; set; } public string Other { get; set; } }
        private class OtherShape { public int Count { get; set; } }

        [Fact]
        public void SetPropertiesCopiesSameNamedPropertiesBetweenTypesOfEqualShape()
        {
            Source source = new Source { Count = 3, Name = "通道一" };

            SameShape copy = PropertySets.SetProperties<Source, SameShape>(source);
            Assert.Equal(3, copy.Count);
            // A property with no same-named source stays at its default.
            Assert.Null(copy.Other);

            // Null is expected both when the property counts differ and when the source is null.
            Assert.Null(PropertySets.SetProperties<Source, OtherShape>(source));
            Assert.Null(PropertySets.SetProperties<Source, SameShape>(null));
        }

        [Fact]
        public void ChannelParametersSurviveSaveAndLoad()
        {
            ParamSimRadar param = new ParamSimRadar();
            param.PCh1SimRadar.IsChnSelected = true;
            param.PCh1SimRadar.TimingGroupId = Guid.NewGuid();
            param.PCh1SimRadar.ERefer = EnumRefer.Outer;
            param.PCh1SimRadar.IsCycle = true;
            param.PCh1SimRadar.PowerOutput = -12.5f;
            param.PCh2SimRadar.RangeStart = 8000;
            param.PCh2SimRadar.Speed = -150;
            param.PCh2SimRadar.PTimingDatas.Add(new SimDb_Timing.ParamTimingGroup());
            // A unique temp file name, so parallel runs do not collide.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + "ucCommunicationRadar.xml");

            SerializeHelper.Save(param, path);
            ParamSimRadar loaded = (ParamSimRadar)SerializeHelper.Load(typeof(ParamSimRadar), path);
            // Deleted before the asserts, so a failing assert does not leave the file behind.
            File.Delete(path);

            Assert.True(loaded.PCh1SimRadar.IsChnSelected);
            Assert.Equal(param.PCh1SimRadar.TimingGroupId, loaded.PCh1SimRadar.TimingGroupId);
            Assert.Equal(EnumRefer.Outer, loaded.PCh1SimRadar.ERefer);
            Assert.True(loaded.PCh1SimRadar.IsCycle);
            Assert.Equal(-12.5f, loaded.PCh1SimRadar.PowerOutput);
            // An unset selection flag is expected to load back as false.
            Assert.False(loaded.PCh2SimRadar.IsChnSelected);
            Assert.Equal(8000, loaded.PCh2SimRadar.RangeStart);
            Assert.Equal(-150, loaded.PCh2SimRadar.Speed);
            // The timing group added in memory is expected not to be written out, so the loaded
            // list is empty.
            Assert.Empty(loaded.PCh2SimRadar.PTimingDatas);
        }
    }
}
